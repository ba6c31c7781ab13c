/*
 * Adds a vertical spacer of 94 at the bottom of the start-time panel and registers it through
 * AddCompactControl. It also holds CaptionWidth as 0.
 */
namespace Veltelix
{
	class SelectAssaultStartTimePanel : global::SelectAssaultStartTimePanel
	{
		protected override void AddBottomSpacing(DynamicControl bg)
		{
			AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(94)));
		}
	}
	public class SelectAssaultStartTimePanelConst  
	{
		public const int CaptionWidth = 0;
	}
}
