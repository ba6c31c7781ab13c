/*
 * Reuses the global CraftHintContent unchanged, except that the two overrides supply fixed layout
 * values: an arrow Y offset of -35 and 88 extra background width.
 */
using UnityEngine;

namespace Veltelix
{
    public class CraftHintContent : global::CraftHintContent
    {
        public CraftHintContent(int depth, HintTarget model) : base(depth, model)
        {
        }

        protected override int GetArrowYOffset()
        {
            return -35;
        }

        protected override int GetBackgroundAdditionalWidth()
        {
            return 88;
        }
    }
}
