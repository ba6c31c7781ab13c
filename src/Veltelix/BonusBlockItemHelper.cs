/*
 * Supplies bonus list item styling: hex colors without brackets, a plus-sign prefix, a distance
 * suffix from the language table, and the row height.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
    public class BonusBlockItemHelper : IBonusBlockItemHelper
    {
        public string DefaultColor { get { return "c6c2c2"; } }
        public string ImproveColor { get { return "bda371"; } }
        public string ImproveColorWithoutProgress { get { return "461e1a"; } }
        public string PlusSign { get { return "+ "; } }
        public string Distance { get { return " " + Language.Common.miles; } }

        public Point PreferableSize(BonusBlockItem control, Point preferableSize)
        {
            // Rows with a bottom line keep the proposed size; rows without one keep its width but
            // are 56 tall.
            if (control.BottomLineVisible)
                return preferableSize;
            else
                return new Point(preferableSize.X, 56);
        }
    }
}
