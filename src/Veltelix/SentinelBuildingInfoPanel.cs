/*
 * Sentinel building info layout with a BackgroundControlWithPaper background, a top border
 * followed by a 15-unit spacer inside it, a 10-unit spacer at the top of the scroll, and no
 * spacing before the items.
 */
namespace Veltelix
{
    public class SentinelBuildingInfoPanel : global::SentinelBuildingInfoPanel
    {
        protected override BackgroundControl CreateBackground()
        {
            return new BackgroundControl(0, "BackgroundControlWithPaper");
        }

        protected override void BackgroundTopSpacing(DynamicControl control)
        {
            // The border is added before the spacer, so it comes first among the background's
            // added children.
            control.AddChild<TopBorderControl>(new TopBorderControl(true), -1);
            control.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15), -1);
        }

        protected override void ScrollTopSpacing()
        {
            AddChildToScroll(new VBorderSpacingControl(10), -1);
        }

        protected override void BeforeItemsSpacing()
        {

        }
    }
}
