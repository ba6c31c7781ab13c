/*
 * Formats "count / max" with separators. When LastCount exceeds maxCount, the count turns FF1301
 * instead of 461E1A. For example, 12 against 10 gets the FF1301 format.
 */
namespace Veltelix
{
	class WorldSendAssaultBlock : global::WorldSendAssaultBlock
	{
		protected override string FormatCount(int maxCount)
		{
			return string.Format(LastCount > maxCount ? "[FF1301]{0}[461E1A] / [6B3005]{1}" : "[461E1A]{0} / [6B3005]{1}", Helper.FormatNumberWithSeparator(LastCount, 0, ",", false),
				Helper.FormatNumberWithSeparator(maxCount, 0, ",", false));
		}
	}
}
