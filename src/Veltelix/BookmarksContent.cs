/*
 * Replaces the bookmarks panel's top spacing with a top border and adds no spacing before the
 * filter or more-items blocks.
 */
using UnityEngine;

namespace Veltelix
{
    public class BookmarksContent : global::BookmarksContent
    {
    protected override void AddUpSpacing()
    {
        AddChild<TopBorderControl>(new TopBorderControl(true));
    }
    
    protected override void AddFilterBlockSpacing()
    {
    }

    protected override void AddMoreItemsBlockSpacing()
    {
    }
}

}
