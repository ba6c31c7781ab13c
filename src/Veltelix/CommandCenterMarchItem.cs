namespace Veltelix
{
	public class CommandCenterMarchItem : global::CommandCenterMarchItem
	{
		public CommandCenterMarchItem(Data.MarchBaseData march) : base(march)
		{
		}

		/// <summary>The prefab places the progress bar; nothing moves it.</summary>
		protected override void UpdateProgressPosition()
		{
		}
	}
}
