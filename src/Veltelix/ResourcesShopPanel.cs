/*
 * Resources shop layout overrides: a top border on the panel itself, an 8-unit spacer at the top
 * of the background, and no spacing after the scroll.
 */
using UnityEngine;

namespace Veltelix
{
    public class ResourcesShopPanel : global::ResourcesShopPanel
    {
        protected override void TopSpacing()
        {
            AddChild<TopBorderControl>(new TopBorderControl(true), -1);
        }

        protected override void BackgroundTopSpacing(DynamicControl control)
        {
            control.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(8), -1);
        }

        protected override void AddAfterScrollSpacing(DynamicControl background)
        {

        }
    }
}
