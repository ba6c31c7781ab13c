/*
 * Simple resources shop layout: a top border and a 5-unit top spacer on the background, and no
 * bottom spacing.
 */
using UnityEngine;

namespace Veltelix
{
    public class SimpleResourcesShopPanel : global::SimpleResourcesShopPanel
    {
        protected override void AddTopContol(DynamicControl bg)
        {
            bg.AddChild<TopBorderControl>(new TopBorderControl(true), -1);
        }

        protected override void AddBottomSpacing(DynamicControl bg)
        {

        }

        protected override void AddTopSpacing(DynamicControl bg)
        {
            bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5), -1);
        }
    }
}
