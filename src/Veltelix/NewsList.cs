/*
 * News list with a fixed preferred width of 752 and the base preferred height.
 */
namespace Veltelix
{
    public class NewsList : global::NewsList
    {
        public override Point PreferableSize
        {
            get
            {
                return new Point(752, base.PreferableSize.Y);
            }
        }
    }
}
