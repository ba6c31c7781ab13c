namespace Veltelix
{
	/// <summary>An item line lays itself out again when its rect changes.</summary>
	public class BaseItemHelper : IBaseItemHelper
	{
		public void RectChange(BaseItem item)
		{
			item.Update();
		}
	}
}
