/*
 * Fills the blacklist panel's layout hooks. The back gets a top border control and no extra
 * spacing, and the scroll list gets a 7-unit gap at the top and between items.
 */
namespace Veltelix
{
	/// <summary>Blacklist layout: a top border, 7-unit gaps.</summary>
	public class BlackListPanelHelper : IBlackListPanelHelper
	{
		public void BackTopSpacing(DynamicControl back)
		{
		}

		public void AddTopControl(DynamicControl back)
		{
			back.AddChild(new TopBorderControl(true));
		}

		public void BackBottomSpacing(DynamicControl back)
		{
		}

		public void ScrollTopSpacing(DynamicControl scroll)
		{
			scroll.AddChild(new VBorderSpacingControl(7));
		}

		public void AddItemSpacing(DynamicControl scroll)
		{
			scroll.AddChild(new VBorderSpacingControl(7));
		}
	}
}
