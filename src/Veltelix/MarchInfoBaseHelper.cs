namespace Veltelix
{
	/// <summary>March line colours; the slider stays where the prefab puts it.</summary>
	public class MarchInfoBaseHelper : IMarchInfoBaseHelper
	{
		public string DescriptionColor { get { return "909bb0"; } }

		public string LocationNameColor { get { return "c6c2c2"; } }

		public string TextFormat { get { return "[{0}]{1}[-]"; } }

		public float GetProgressSliderPosition(bool leftToRight, float x)
		{
			return x;
		}
	}
}
