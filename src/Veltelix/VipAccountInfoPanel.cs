/*
 * VIP account info layout: a BackgroundControlTopBorder background attached to this panel, a top
 * border before the main content, and nothing after it.
 */
namespace Veltelix
{
    public class VipAccountInfoPanel : global::VipAccountInfoPanel
    {
        protected override void AddControlsBeforeMainContent(DynamicControl bg)
        {
            bg.AddChild<TopBorderControl>(new TopBorderControl(true), -1);
        }

        protected override void AddControlsAfterMainContent(DynamicControl bg)
        {

        }

        protected override DynamicControl AddBackground()
        {
            return this.AddChild<BackgroundControl>(new BackgroundControl(0, "BackgroundControlTopBorder"), -1);
        }
    }
}
