/*
 * Forwards the march to the base class. The only content control it prepares is one Scroll, kept
 * in _scroll.
 */
namespace Veltelix
{
	public class CommandCenterMarchDetails : global::CommandCenterMarchDetails
	{
		public CommandCenterMarchDetails(Data.MarchBaseData march) : base(march)
		{
		}

		protected override void PrepareControls()
		{
			_scroll = AddChild(new Scroll());
		}
	}
}
