/*
 * Paired speedup block layout values. The timer position, progress width and progress position
 * each have one value for boost enabled and one for boost disabled.
 */
using UnityEngine;

namespace Veltelix
{
    public class SpeedupBlockConst
    {
        public const int TimerPositionBoostEnabled = -196;
        public const int TimerPositionBoostDisabled = -86;
        public const int ProgressWidthBoostEnabled = 510;
        public const int ProgressWidthBoostDisabled = 730;
        public const int ProgressPositionBoostEnabled = -110;
        public const int ProgressPositionBoostDisabled = 0;
    }
}
