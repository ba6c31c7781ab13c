/*
 * Fixes the bookmark item content size at 752 by 170, whatever the base class computes.
 */
using Data;

namespace Veltelix
{
    public class BookmarkItemContent : global::BookmarkItemContent
    {
        public BookmarkItemContent(BookmarkData data) : base(data)
        {
        }
        public override Point PreferableSize
        {
            get
            {
                return new Point(752, 170);
            }
        }

    }
}
