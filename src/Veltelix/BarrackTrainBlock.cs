/*
 * Supplies the training block's hint colors as bracketed hex tags, and a keyboard offset of 40, to
 * the base class.
 */
using Veltelix;

namespace Veltelix
{
    public class BarrackTrainBlock : global::BarrackTrainBlock
    {
        protected override string GetHintFirstColor()
        {
            return "[C1C1BF]";

        }
        protected override string GetHintSecondColor()
        {
            return "[909BB0]";

        }

        protected override int GetKeyboardOffset()
        {
            return 40;
        }
    }
}
