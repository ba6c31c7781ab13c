/*
 * Builds the count text by formatting both numbers through Helper.FormatNumberWithSeparator with a
 * comma, then joining them with a slash.
 */
namespace Veltelix
{
	/// <summary>A send-units row shows "count/max".</summary>
	public class WorldSendBlockHelper : IWorldSendBlockHelper
	{
		public string GetCountText(int count, int maxCount)
		{
			return Helper.FormatNumberWithSeparator(count, ",", false) + "/" + Helper.FormatNumberWithSeparator(maxCount, ",", false);
		}
	}
}
