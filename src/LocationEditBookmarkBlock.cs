/*
 * Backs the dialog that adds, edits or removes a bookmark on a world location, and offers to raise
 * the bookmark limit once it is reached. The constructor picks one of two layouts from the user's
 * bookmark count. CreateControls then caches any bookmark already at the location, fills the bound
 * text properties, selects a colour tile and wires the comment input's focus events. The five tile
 * methods leave exactly one colour flag true and record a matching type number, which SaveBookmark
 * sends to the server along with the comment. Clean undoes the subscriptions made in
 * CreateControls, and a bookmark-quantity change closes and reopens the whole dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using UnityEngine;

public class LocationEditBookmarkBlock : DialogControl
{
	/// <summary>
	/// Chooses the layout once, at construction. For example, with 20 bookmarks saved and a
	/// quantity of 20, or more saved than allowed, the limit layout with the increase button is
	/// used; otherwise the plain edit layout is used. Because this choice is never revisited,
	/// BookmarkQuantityUpdateHandler reopens the dialog so the layout is picked again.
	/// </summary>
	public LocationEditBookmarkBlock() : base((CoreBase.Game.User.Bookmarks.Values.Count >= CoreBase.Game.User.BookmarkQuantity) ? "BookmarksPanel/LocationAddBookmarkWithLimitBlock" : "BookmarksPanel/LocationEditBookmarkBlock")
	{
	}

	/// <summary>
	/// Each Property and value pair below exposes one EZData property that the layout binds to, and
	/// the plain value's getter and setter go through that property's GetValue and SetValue.
	/// </summary>
	public EZData.Property<string> TitleProperty
	{
		get
		{
			return this._privateTitleProperty;
		}
	}

	public string Title
	{
		get
		{
			return this.TitleProperty.GetValue();
		}
		set
		{
			this.TitleProperty.SetValue(value);
		}
	}

	public EZData.Property<string> LocationTextProperty
	{
		get
		{
			return this._privateLocationTextProperty;
		}
	}

	public string LocationText
	{
		get
		{
			return this.LocationTextProperty.GetValue();
		}
		set
		{
			this.LocationTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> LocationPositionProperty
	{
		get
		{
			return this._privateLocationPositionProperty;
		}
	}

	public string LocationPosition
	{
		get
		{
			return this.LocationPositionProperty.GetValue();
		}
		set
		{
			this.LocationPositionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CommentaryTitleProperty
	{
		get
		{
			return this._privateCommentaryTitleProperty;
		}
	}

	public string CommentaryTitle
	{
		get
		{
			return this.CommentaryTitleProperty.GetValue();
		}
		set
		{
			this.CommentaryTitleProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CommentaryDescriptionProperty
	{
		get
		{
			return this._privateCommentaryDescriptionProperty;
		}
	}

	public string CommentaryDescription
	{
		get
		{
			return this.CommentaryDescriptionProperty.GetValue();
		}
		set
		{
			this.CommentaryDescriptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CommentaryTextProperty
	{
		get
		{
			return this._privateCommentaryTextProperty;
		}
	}

	public string CommentaryText
	{
		get
		{
			return this.CommentaryTextProperty.GetValue();
		}
		set
		{
			this.CommentaryTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ColorBlockTitleProperty
	{
		get
		{
			return this._privateColorBlockTitleProperty;
		}
	}

	public string ColorBlockTitle
	{
		get
		{
			return this.ColorBlockTitleProperty.GetValue();
		}
		set
		{
			this.ColorBlockTitleProperty.SetValue(value);
		}
	}

	public EZData.Property<string> SaveBtnTextProperty
	{
		get
		{
			return this._privateSaveBtnTextProperty;
		}
	}

	public string SaveBtnText
	{
		get
		{
			return this.SaveBtnTextProperty.GetValue();
		}
		set
		{
			this.SaveBtnTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> RemoveBtnTextProperty
	{
		get
		{
			return this._privateRemoveBtnTextProperty;
		}
	}

	public string RemoveBtnText
	{
		get
		{
			return this.RemoveBtnTextProperty.GetValue();
		}
		set
		{
			this.RemoveBtnTextProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> RedSelectedProperty
	{
		get
		{
			return this._privateRedSelectedProperty;
		}
	}

	public bool RedSelected
	{
		get
		{
			return this.RedSelectedProperty.GetValue();
		}
		set
		{
			this.RedSelectedProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> GreenSelectedProperty
	{
		get
		{
			return this._privateGreenSelectedProperty;
		}
	}

	public bool GreenSelected
	{
		get
		{
			return this.GreenSelectedProperty.GetValue();
		}
		set
		{
			this.GreenSelectedProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> PurpleSelectedProperty
	{
		get
		{
			return this._privatePurpleSelectedProperty;
		}
	}

	public bool PurpleSelected
	{
		get
		{
			return this.PurpleSelectedProperty.GetValue();
		}
		set
		{
			this.PurpleSelectedProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> OrangeSelectedProperty
	{
		get
		{
			return this._privateOrangeSelectedProperty;
		}
	}

	public bool OrangeSelected
	{
		get
		{
			return this.OrangeSelectedProperty.GetValue();
		}
		set
		{
			this.OrangeSelectedProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> BrownSelectedProperty
	{
		get
		{
			return this._privateBrownSelectedProperty;
		}
	}

	public bool BrownSelected
	{
		get
		{
			return this.BrownSelectedProperty.GetValue();
		}
		set
		{
			this.BrownSelectedProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Set in CreateControls to 1 when an existing bookmark is being edited and to 0 when a new one
	/// is being added.
	/// </summary>
	public EZData.Property<int> ButtonsBlockStateProperty
	{
		get
		{
			return this._privateButtonsBlockStateProperty;
		}
	}

	public int ButtonsBlockState
	{
		get
		{
			return this.ButtonsBlockStateProperty.GetValue();
		}
		set
		{
			this.ButtonsBlockStateProperty.SetValue(value);
		}
	}

	public EZData.Property<string> MoreBookmarksBtnTextProperty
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
			return this.MoreBookmarksBtnTextProperty.GetValue();
		}
		set
		{
			this.MoreBookmarksBtnTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> LimitDescriptionProperty
	{
		get
		{
			return this._privateLimitDescriptionProperty;
		}
	}

	public string LimitDescription
	{
		get
		{
			return this.LimitDescriptionProperty.GetValue();
		}
		set
		{
			this.LimitDescriptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> LimitTitleProperty
	{
		get
		{
			return this._privateLimitTitleProperty;
		}
	}

	public string LimitTitle
	{
		get
		{
			return this.LimitTitleProperty.GetValue();
		}
		set
		{
			this.LimitTitleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// True only when a new bookmark is being added while the user is already at the limit;
	/// SaveBookmark then just closes the dialog.
	/// </summary>
	public EZData.Property<bool> ControlsDisabledProperty
	{
		get
		{
			return this._privateControlsDisabledProperty;
		}
	}

	public bool ControlsDisabled
	{
		get
		{
			return this.ControlsDisabledProperty.GetValue();
		}
		set
		{
			this.ControlsDisabledProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Scans every dictionary entry for the Panels group item of type Bookmarks10, so the last
	/// match in enumeration order wins. If the user holds none of it, the shop opens for one of
	/// that item. Otherwise a yes/no confirmation is shown with 10 formatted into its message, and
	/// Yes closes the confirmation and asks the server to use one item in the current city.
	/// </summary>
	public void MoreBookmarksClick()
	{
		DictionaryInfo.Item bookmarkQuantityItem = null;
		foreach (KeyValuePair<int, DictionaryInfo.Item> keyValuePair in CoreBase.Game.Dictionary.Items)
		{
			if (keyValuePair.Value.ItemGroup == Braredex.Vikings.Server.API.Dictionary.ItemGroup.Panels)
			{
				if (keyValuePair.Value.Type == Braredex.Vikings.Server.API.Dictionary.ItemType.Bookmarks10)
				{
					bookmarkQuantityItem = keyValuePair.Value;
				}
			}
		}
		ItemData userItem = DataHelper.GetUserItem(bookmarkQuantityItem.Id);
		// A missing user item counts as a quantity of zero, which sends the user to the shop.
		int quantity = (userItem != null) ? userItem.Count : 0;
		if (quantity <= 0)
		{
			PanelManager.OpenRequirementItemShop(bookmarkQuantityItem, 1);
			return;
		}
		PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.Bookmarks_Dialog.YouAreSureIncreaseAmountBookmarks, 10), delegate
		{
			// Closes the confirmation before the item is used; the No button only closes it.
			PanelManager.Back();
			CoreBase.Server.Item.UseItem(CoreBase.Game.User.CurrentCityId, bookmarkQuantityItem.Id, 1);
		}, Language.Common.Yes, new System.Action(PanelManager.Back), Language.Common.Noo, false);
	}

	/// <summary>
	/// Radio-style selection. If red is already chosen it returns early, so the click sound does
	/// not replay. Otherwise red becomes the only true flag and type 1 is recorded. The other four
	/// tile methods follow the same pattern with 2 green, 3 purple, 4 orange and 5 brown, the same
	/// numbers CreateControls maps back from a saved bookmark's Type.
	/// </summary>
	public void RedTileSelected()
	{
		if (this.RedSelected)
		{
			return;
		}
		this.RedSelected = true;
		bool blueSelected = false;
		this.BrownSelected = blueSelected;
		this.OrangeSelected = blueSelected;
		this.PurpleSelected = blueSelected;
		this.GreenSelected = blueSelected;
		// SaveBookmark sends this number both as the bookmark type and as the suffix of a new
		// bookmark's name.
		this._selectedBookmarkType = 1;
		SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
	}

	/// <summary>
	/// Type 2; same pattern as RedTileSelected.
	/// </summary>
	public void GreenTileSelected()
	{
		if (this.GreenSelected)
		{
			return;
		}
		this.GreenSelected = true;
		bool blueSelected = false;
		this.BrownSelected = blueSelected;
		this.OrangeSelected = blueSelected;
		this.PurpleSelected = blueSelected;
		this.RedSelected = blueSelected;
		this._selectedBookmarkType = 2;
		SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
	}

	/// <summary>
	/// Type 3; same pattern as RedTileSelected.
	/// </summary>
	public void PurpleTileSelected()
	{
		if (this.PurpleSelected)
		{
			return;
		}
		this.PurpleSelected = true;
		bool blueSelected = false;
		this.BrownSelected = blueSelected;
		this.OrangeSelected = blueSelected;
		this.RedSelected = blueSelected;
		this.GreenSelected = blueSelected;
		this._selectedBookmarkType = 3;
		SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
	}

	/// <summary>
	/// Type 4; same pattern as RedTileSelected.
	/// </summary>
	public void OrangeTileSelected()
	{
		if (this.OrangeSelected)
		{
			return;
		}
		this.OrangeSelected = true;
		bool blueSelected = false;
		this.BrownSelected = blueSelected;
		this.RedSelected = blueSelected;
		this.PurpleSelected = blueSelected;
		this.GreenSelected = blueSelected;
		this._selectedBookmarkType = 4;
		SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
	}

	/// <summary>
	/// Type 5; same pattern as RedTileSelected.
	/// </summary>
	public void BrownTileSelected()
	{
		if (this.BrownSelected)
		{
			return;
		}
		this.BrownSelected = true;
		bool blueSelected = false;
		this.RedSelected = blueSelected;
		this.OrangeSelected = blueSelected;
		this.PurpleSelected = blueSelected;
		this.GreenSelected = blueSelected;
		this._selectedBookmarkType = 5;
		SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
	}

	/// <summary>
	/// Saves the comment and colour for this location, or only closes the dialog when the controls
	/// are disabled. If the count equals the limit and no bookmark was cached on open, it shows a
	/// warning and sends nothing.
	/// </summary>
	public void SaveBookmark()
	{
		if (this.ControlsDisabled)
		{
			PanelManager.Back();
			return;
		}
		// A bookmark cached on open can still be edited at the limit, because the check requires
		// _bookmark to be null.
		if (CoreBase.Game.User.Bookmarks.Count == CoreBase.Game.User.BookmarkQuantity && this._bookmark == null)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[30].Value, new System.Action(PanelManager.Back), Language.Common.Cancel, (System.Action)null, (string)null, false);
			return;
		}
		// The placeholder prompt is never stored as a comment: if the text still equals it, an
		// empty comment is sent instead.
		if (this.CommentaryText.Equals(Language.Bookmarks_Dialog.YourComment))
		{
			this.CommentaryText = string.Empty;
		}
		// Looks the bookmark up again by point instead of using the cached one, so the choice
		// between add and update reflects the bookmarks present at save time.
		BookmarkData data = DataHelper.GetBookmark(this.Data.WorldLocationPoint);
		if (data == null)
		{
			Point worldLocationPoint = this.Data.WorldLocationPoint;
			// A new bookmark gets a name built from its type; for example, type 3 gives
			// "bookmark3".
			CoreBase.Server.User.AddBookmark(worldLocationPoint, this._selectedBookmarkType, "bookmark" + this._selectedBookmarkType, this.CommentaryText);
		}
		else
		{
			// An update is keyed by the stored bookmark's Key, and the point is not sent again.
			CoreBase.Server.User.UpdateBookmark(data.Key, this._selectedBookmarkType, this.CommentaryText);
		}
		SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
		PanelManager.Back();
	}

	/// <summary>
	/// Removes the bookmark at this point if one exists. If there is none, it still plays the click
	/// sound and closes the dialog.
	/// </summary>
	public void RemoveBookmark()
	{
		BookmarkData data = DataHelper.GetBookmark(this.Data.WorldLocationPoint);
		if (data != null)
		{
			CoreBase.Server.User.RemoveBookmark(data.Key);
		}
		SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
		PanelManager.Back();
	}

	/// <summary>
	/// Removes both subscriptions made in CreateControls. The input is null-checked because it is
	/// only assigned there.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.UserManager.BookmarkQuantityUpdate -= this.BookmarkQuantityUpdateHandler;
		if (this._input != null)
		{
			this._input.InputDeselected -= this.InputDeselectedHandler;
			this._input.InputSelected -= this.InputSelectedHandler;
		}
	}

	/// <summary>
	/// Virtual hook that lets derived dialogs change how the coordinates shown in LocationPosition
	/// are formatted.
	/// </summary>
	protected virtual string GetFormatForLocationCoords(Point point)
	{
		return Helper.CoordToUIString(point, false);
	}

	/// <summary>
	/// Order matters here: _bookmark must be cached before the title, comment, tile and button
	/// state are chosen from it, and the limit check at the end overrides the Save label set
	/// earlier.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		CoreBase.Game.UserManager.BookmarkQuantityUpdate += this.BookmarkQuantityUpdateHandler;
		// Null means the location has no bookmark and the dialog is adding one; this cache is not
		// refreshed later.
		this._bookmark = DataHelper.GetBookmark(this.Data.WorldLocationPoint);
		this.LocationText = Language.Stronghold_Dialog.Coordinates;
		this.LocationPosition = this.GetFormatForLocationCoords(this.Data.WorldLocationPoint);
		// A new bookmark starts with the placeholder prompt as its text, which the focus handlers
		// and SaveBookmark treat specially.
		this.CommentaryText = ((this._bookmark != null) ? this._bookmark.Description : Language.Bookmarks_Dialog.YourComment);
		this.CommentaryDescription = Language.Bookmarks_Dialog.YourCommentMax40;
		this.CommentaryTitle = Language.Bookmarks_Dialog.YourComment + ":";
		this.ColorBlockTitle = Language.Bookmarks_Dialog.ColourOfBookmark;
		this.SaveBtnText = Language.Common.Save;
		this.RemoveBtnText = Language.Common.Delete;
		this.LimitDescription = Language.Bookmarks_Dialog.LimitBookmarksPlayerCanIncreaseAmount;
		// Appends the count and the limit with "," passed as the separator; for example, 12 saved
		// of 20 gives the label followed by " 12/20".
		this.LimitTitle = Language.Bookmarks_Dialog.AmountBookmarks + string.Format(" {0}/{1}", Helper.FormatNumberWithSeparator((double)CoreBase.Game.User.Bookmarks.Values.Count, ",", false), Helper.FormatNumberWithSeparator((double)CoreBase.Game.User.BookmarkQuantity, ",", false));
		this.MoreBookmarksBtnText = Language.Bookmarks_Dialog.BtnIncrease;
		if (this._bookmark != null)
		{
			this.Title = Language.Bookmarks_Dialog.YouCanChangeCommentAndColour;
			// A saved type outside 1 to 5 selects no tile and leaves _selectedBookmarkType at 0.
			int type = this._bookmark.Type;
			switch (type)
			{
			case 1:
				this.RedTileSelected();
				break;
			case 2:
				this.GreenTileSelected();
				break;
			case 3:
				this.PurpleTileSelected();
				break;
			case 4:
				this.OrangeTileSelected();
				break;
			case 5:
				this.BrownTileSelected();
				break;
			}
		}
		else
		{
			this.Title = Language.Bookmarks_Dialog.YouCanAddBookmarkAndComment;
			// A new bookmark defaults to red, type 1, and this call also plays the click sound as
			// the dialog opens.
			this.RedTileSelected();
		}
		this.ButtonsBlockState = ((this._bookmark != null) ? 1 : 0);
		// Uses this block's own UIInputEx and expects one to exist, because the next line
		// dereferences it.
		this._input = this.Instance.GetComponentInChildren<UIInputEx>();
		this._input.InputSelected += this.InputSelectedHandler;
		this._input.InputDeselected += this.InputDeselectedHandler;
		// When the user is at the limit with no bookmark to edit, the controls are locked and Save
		// becomes Close, which SaveBookmark honours by only closing.
		if (this._bookmark == null && CoreBase.Game.User.Bookmarks.Values.Count == CoreBase.Game.User.BookmarkQuantity)
		{
			this.ControlsDisabled = true;
			this.SaveBtnText = Language.Common.Close;
		}
	}

	/// <summary>
	/// Captures the tile, the BookmarkEdit flag and the point from this dialog's data before Back,
	/// then opens a fresh dialog so the constructor chooses its layout again against the new
	/// quantity.
	/// </summary>
	private void BookmarkQuantityUpdateHandler()
	{
		WorldLocationData tile = this.Data.WorldLocation;
		bool isEdit = this.Data.Get<bool>("BookmarkEdit");
		Point p = this.Data.WorldLocationPoint;
		PanelManager.Back();
		PanelManager.ShowWorldLocationEditBookmarkDialog(tile, isEdit, p);
	}

	/// <summary>
	/// On focus, clears the placeholder so typing starts in an empty field, but only if no bookmark
	/// exists at this point at that moment.
	/// </summary>
	private void InputSelectedHandler(object sender, System.EventArgs e)
	{
		BookmarkData data = DataHelper.GetBookmark(this.Data.WorldLocationPoint);
		if (data == null && this.CommentaryText.Equals(Language.Bookmarks_Dialog.YourComment))
		{
			this.CommentaryText = string.Empty;
		}
	}

	/// <summary>
	/// On blur, puts the placeholder back into an empty field when the dialog was opened to add a
	/// bookmark.
	/// </summary>
	private void InputDeselectedHandler(object sender, System.EventArgs e)
	{
		if (this.CommentaryText.Length == 0 && this._bookmark == null)
		{
			this.CommentaryText = Language.Bookmarks_Dialog.YourComment;
		}
	}

	/// <summary>
	/// Colour type from 1 to 5, set by the tile methods; it stays 0 until one of them runs.
	/// </summary>
	private int _selectedBookmarkType;

	/// <summary>
	/// Comment input found in CreateControls; its event handlers are removed in Clean.
	/// </summary>
	private UIInputEx _input;

	/// <summary>
	/// Bookmark found at the location when the controls were created, or null when one is being
	/// added.
	/// </summary>
	private BookmarkData _bookmark;

	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateLocationTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateLocationPositionProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateCommentaryTitleProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateCommentaryDescriptionProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateCommentaryTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateColorBlockTitleProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateSaveBtnTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateRemoveBtnTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateRedSelectedProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateGreenSelectedProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privatePurpleSelectedProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateOrangeSelectedProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateBrownSelectedProperty = new EZData.Property<bool>();

	private readonly EZData.Property<int> _privateButtonsBlockStateProperty = new EZData.Property<int>();

	private readonly EZData.Property<string> _privateMoreBookmarksBtnTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateLimitDescriptionProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateLimitTitleProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateControlsDisabledProperty = new EZData.Property<bool>();
}
