/*
 * Formats boost item counts through Helper.FormatNumberWithSeparator with a second argument of 0.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
    public class BoostItemHelper : IBoostItemHelper
    {
        public string GetItemCount(int itemCount)
        {
            return Helper.FormatNumberWithSeparator(itemCount, 0);
        }
    }
}
