/*
 * Exposes the used and maximum bookmark counts as bindable integers. They are filled from the
 * user's data when controls are created and again after the base update on each UpdateBookmarks
 * call.
 */
using EZData;

namespace Veltelix
{
    public class BookmarksMoreItemsBlock : global::BookmarksMoreItemsBlock
    {
        private readonly Property<int> _privateUsedCountBookmarksProperty = new Property<int>();
        private readonly Property<int> _privateMaxCountBookmarksProperty = new Property<int>();

        public Property<int> UsedCountBookmarksProperty
        {
            get { return _privateUsedCountBookmarksProperty; }
        }

        public int UsedCountBookmarks
        {
            get { return UsedCountBookmarksProperty.GetValue(); }
            set { UsedCountBookmarksProperty.SetValue(value); }
        }

        public Property<int> MaxCountBookmarksProperty
        {
            get { return _privateMaxCountBookmarksProperty; }
        }

        public int MaxCountBookmarks
        {
            get { return MaxCountBookmarksProperty.GetValue(); }
            set { MaxCountBookmarksProperty.SetValue(value); }
        }

        protected override void CreateControls()
        {
            base.CreateControls();
            // The used count is the number of stored bookmarks; the maximum comes from the user's
            // BookmarkQuantity.
            UsedCountBookmarks = CoreBase.Game.User.Bookmarks.Values.Count;
            MaxCountBookmarks = CoreBase.Game.User.BookmarkQuantity;
        }

        public override void UpdateBookmarks()
        {
            base.UpdateBookmarks();
            UsedCountBookmarks = CoreBase.Game.User.Bookmarks.Values.Count;
            MaxCountBookmarks = CoreBase.Game.User.BookmarkQuantity;
        }

        /// <summary>
        /// Both formats are a bare {0}, so each number is shown with no surrounding text.
        /// </summary>
        protected override string GetFormatUsedBookmarks()
        {
            return "{0}";
        }

        protected override string GetFormatTotalBookmarks()
        {
            return "{0}";
        }
    }
}
