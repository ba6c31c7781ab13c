/*
 * Speedup panel layout pieces: a top border, an 8-unit background spacer, no list-item or
 * after-scroll spacing, and a hint offset of 35 on x.
 */
using UnityEngine;

namespace Veltelix
{
    public class SpeedupPanelHelper : global::SpeedupPanelHelper, ISpeedupPanelHelper
    {
        /// <summary>
        /// These methods hide the base ones with new, so they run only when called through an
        /// ISpeedupPanelHelper or SpeedupPanelHelper reference; a call through
        /// global::SpeedupPanelHelper reaches the base versions.
        /// </summary>
        public new void BeforeBackgroundSpacing(DynamicControl control)
        {
            control.AddChild<TopBorderControl>(new TopBorderControl(true), -1);
        }

        public new void BackgroundTopSpacing(DynamicControl control)
        {
            control.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(8), -1);
        }

        public new void ListItemSpacing(DynamicControl control)
        {
            
        }

        public new void AfterScrollSpacing(DynamicControl control)
        {

        }

        /// <summary>
        /// A true override, unlike the methods above, so it applies through any reference type.
        /// </summary>
        public override Vector3 GetHintOffset()
        {
            return new Vector3(35, 0, 0);
        }
    }
}
