/*
 * Hint controller whose content is the craft materials table. It keeps all of HintControl's show,
 * hide and target handling and only changes which content is resolved.
 */
using UnityEngine;

namespace Assets.Scripts.NGUIScripts.Dynamic.Controls.Common.Hint.Craft
{
    /// <summary>
    /// main controller for craft materials hint
    /// </summary>
    public class CraftHintControl : HintControl
    {
        public CraftHintControl(GameObject hideTarget = null, int depth = 50) : base(hideTarget, depth) { }

        protected override void CreateContent()
        {
            Content = IoCSetup.Resolve<CraftHintContent>(HintDepth, ActiveTarget);
        }
    }
}
