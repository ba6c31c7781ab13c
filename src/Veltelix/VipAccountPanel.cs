/*
 * VIP account layout that adds a top border to the background before the scroll and nothing after
 * it.
 */
namespace Veltelix
{
    public class VipAccountPanel : global::VipAccountPanel
    {
        protected override void AddBeforeScrollSpacing(DynamicControl bg)
        {
            bg.AddChild<TopBorderControl>(new TopBorderControl(true), -1);
        }

        protected override void AddAfterScrollSpacing(DynamicControl bg)
        {
           
        }
    }
}
