/*
 * Shows how many bookmarks the user has against the maximum and offers a button to raise that
 * maximum. The counts refresh on every BookmarkChanged event, subscribed in CreateControls and
 * removed in Clean. BookmarksContent also calls UpdateBookmarks when the quota changes. The button
 * finds the bookmark usage item in the game dictionary. It then either asks to use one owned copy
 * or opens the shop for that item.
 */
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;
using Item = DictionaryInfo.Item;

public class BookmarksMoreItemsBlock : DynamicControl
{
    private readonly Property<string> _privateUsedBookmarksProperty = new Property<string>();
    private readonly Property<string> _privateTotalBookmarksProperty = new Property<string>();
    private readonly Property<string> _privateMoreBookmarkLabelProperty = new Property<string>();
    private readonly Property<string> _privateMoreBookmarksBtnTextProperty = new Property<string>();

    public BookmarksMoreItemsBlock()
        : base("BookmarksPanel/BookmarksMoreItemsBlock")
    {
    }

    #region Properties

    public Property<string> UsedBookmarksProperty
    {
        get
        {
            return this._privateUsedBookmarksProperty;
        }
    }

    public string UsedBookmarks
    {
        get
        {
            return UsedBookmarksProperty.GetValue();
        }
        set
        {
            UsedBookmarksProperty.SetValue(value);
        }
    }

    public Property<string> TotalBookmarksProperty
    {
        get
        {
            return this._privateTotalBookmarksProperty; 
        }
    }

    public string TotalBookmarks
    {
        get
        {
            return TotalBookmarksProperty.GetValue(); 
        }
        set
        {
            TotalBookmarksProperty.SetValue(value);
        }
    }

    public Property<string> MoreBookmarkLabelProperty
    {
        get
        {
            return this._privateMoreBookmarkLabelProperty; 
        }
    }

    public string MoreBookmarkLabel
    {
        get
        {
            return MoreBookmarkLabelProperty.GetValue(); 
        }
        set
        {
            MoreBookmarkLabelProperty.SetValue(value);
        }
    }

    public Property<string> MoreBookmarksBtnTextProperty
    {
        get
        {
			return this._privateMoreBookmarksBtnTextProperty; 
        }
    }

    public string MoreBookmarksBtnText
    {
        get
        {
            return MoreBookmarksBtnTextProperty.GetValue(); 
        }
        set
        {
            MoreBookmarksBtnTextProperty.SetValue(value);
        }
    }
    #endregion

    /// <summary>
    /// Scans all dictionary items for the usage-group bookmark item. The loop does not break, so
    /// the last matching entry wins.
    /// </summary>
    public void MoreBookmarksBtnClick()
    {
        Item bookmarkItem = null;
        foreach (KeyValuePair<int, Item> item in CoreBase.Game.Dictionary.Items)
        {
            if (item.Value.ItemGroup != Dictionary.ItemGroup.Usage)
                continue;
            if (item.Value.Type != Dictionary.ItemType.Bookmark)
                continue;
            bookmarkItem = item.Value;
        }
        Data.ItemData userItem = DataHelper.GetUserItem(bookmarkItem.Id);
        // An item the user does not own counts as zero, which sends the click to the shop.
        int quantity = userItem != null ? userItem.Count : 0;
        if (quantity > 0)
        {
            // On Yes the dialog is closed first, then one item is used for the current city; No
            // only goes back.
            PanelManager.OpenAlertDialog(Language.Message.Attention, 
                string.Format(Language.Bookmarks_Dialog.YouAreSureIncreaseAmountBookmarks, 10),
                () =>
                {
                    PanelManager.Back();
                    CoreBase.Server.Item.UseItem(CoreBase.Game.User.CurrentCityId, bookmarkItem.Id, 1);
                }, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
        }
        else
        {
            PanelManager.OpenRequirementItemShop(bookmarkItem, 1);
        }
    }

    /// <summary>
    /// Writes both labels from the format hooks: {0} is the localised caption and {1} the count
    /// formatted with a comma separator.
    /// </summary>
    public virtual void UpdateBookmarks()
    {
        UsedBookmarks = string.Format(GetFormatUsedBookmarks(), Language.Bookmarks_Dialog.UseBookmarks,
            Helper.FormatNumberWithSeparator(CoreBase.Game.User.Bookmarks.Values.Count, ","));
        TotalBookmarks = string.Format(GetFormatTotalBookmarks(), Language.Bookmarks_Dialog.MaximumBookmarks,
            Helper.FormatNumberWithSeparator(CoreBase.Game.User.BookmarkQuantity, ","));
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.UserManager.BookmarkChanged -= UserManagerOnBookmarkChanged;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        MoreBookmarkLabel = Language.Bookmarks_Dialog.YouCanIncreaseAmountBookmarks;
        MoreBookmarksBtnText = Language.Bookmarks_Dialog.BtnIncrease;

        UpdateBookmarks();
        CoreBase.Game.UserManager.BookmarkChanged += UserManagerOnBookmarkChanged;
    }

    private void UserManagerOnBookmarkChanged(UpdateTypes type, List<int> data)
    {
        UpdateBookmarks();
    }

    /// <summary>
    /// Colour-tagged formats for the two labels, virtual so subclasses can restyle them.
    /// </summary>
    protected virtual string GetFormatUsedBookmarks()
    {
        return "[DCA563]{0}[-][FFE49C]{1}[-]";
    }

    protected virtual string GetFormatTotalBookmarks()
    {
        return "[DCA563]{0}[-][FFE49C]{1}[-]";
    }
}
