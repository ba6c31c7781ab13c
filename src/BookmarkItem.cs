/*
 * Renders one saved map bookmark as a list row. The constructor stores the bookmark data,
 * CreateControls fills the bindable text, type and image properties from it, and the click
 * handlers act on it. The row works in one of two modes, set by the "forMail" value. Normally Go
 * moves the kingdom map to the bookmarked point; in mail mode it hands the point to the mail
 * manager and steps back one panel. The kingdom label gets the enemy or own colour, depending on
 * an active kingdom competition and on which kingdom holds the player's current city.
 */
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;
using LocationType = Braredex.Vikings.Server.API.Dictionary.LocationType;
using Data;

public class BookmarkItem : DynamicControl
{
    /// <summary>
    /// Colour tags opened before the kingdom name. CreateControls closes them with "[-]", and
    /// subclasses can swap them through the two colour methods at the end.
    /// </summary>
    private const string EnemyKingdom = "[FF1C04]";
    private const string MyKingdom = "[FFE49C]";
    
    /// <summary>
    /// Bookmark shown by this row. CreateControls and UpdateIcon read its User and User.Location
    /// without null checks, so both must be set before the row is built.
    /// </summary>
    private readonly Data.BookmarkData _data;
    /// <summary>
    /// Copy of the "forMail" value taken in CreateControls. It stays false until that runs, so the
    /// click handlers navigate by default.
    /// </summary>
    private bool _forMail;
    private GameObject _innerContent;

    /// <summary>
    /// Backing stores for the bindable properties below. Each public pair hands out the Property
    /// object for binding and a plain value that reads and writes through it.
    /// </summary>
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privatePositionProperty = new Property<string>();
    private readonly Property<string> _privateEditBtnTextProperty = new Property<string>();
    private readonly Property<string> _privateRemoveBtnTextProperty = new Property<string>();
    private readonly Property<string> _privateGoBtnTextProperty = new Property<string>();
    private readonly Property<bool> _privateForMailProperty = new Property<bool>();
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    private readonly Property<int> _privateBookmarkTypeProperty = new Property<int>();
    private readonly Property<string> _privateKingdomNameProperty = new Property<string>();
    
    public BookmarkItem(Data.BookmarkData data)
        : base("BookmarksPanel/BookmarkItem")
    {
        _data = data;
    }

    #region Properties
    
    public Property<string> TitleProperty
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
            return TitleProperty.GetValue(); 
        }
        set
        {
            TitleProperty.SetValue(value);
        }
    }
    
    public Property<string> PositionProperty
    {
        get
        {
            return this._privatePositionProperty; 
        }
    }
    
    public string Position
    {
        get
        {
            return PositionProperty.GetValue(); 
        }
        set
        {
            PositionProperty.SetValue(value);
        }
    }
    
    public Property<string> EditBtnTextProperty
    {
        get
        {
            return this._privateEditBtnTextProperty; 
        }
    }
    
    public string EditBtnText
    {
        get
        {
            return EditBtnTextProperty.GetValue(); 
        }
        set
        {
            EditBtnTextProperty.SetValue(value);
        }
    }
    
    public Property<string> RemoveBtnTextProperty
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
            return RemoveBtnTextProperty.GetValue(); 
        }
        set
        {
            RemoveBtnTextProperty.SetValue(value);
        }
    }
    
    public Property<string> GoBtnTextProperty
    {
        get
        {
            return this._privateGoBtnTextProperty; 
        }
    }
    
    public string GoBtnText
    {
        get
        {
            return GoBtnTextProperty.GetValue(); 
        }
        set
        {
            GoBtnTextProperty.SetValue(value);
        }
    }
    
    public Property<bool> ForMailProperty
    {
		get
        {
            return this._privateForMailProperty; 
        }
    }
    
    public bool ForMail
    {
        get
        {
            return ForMailProperty.GetValue(); 
        }
        set
        {
            ForMailProperty.SetValue(value);
        }
    }
    
    public Property<Texture2D> ImageProperty
    {
        get
        {
            return this._privateImageProperty; 
        }
    }
    
    public Texture2D Image
    {
        get
        {
            return ImageProperty.GetValue(); 
        }
        set
        {
            ImageProperty.SetValue(value);
        }
    }
    
    public Property<int> BookmarkTypeProperty
    {
        get
        {
			return this._privateBookmarkTypeProperty; 
        }
    }
    
    public int BookmarkType
    {
        get
        {
            return BookmarkTypeProperty.GetValue(); 
        }
        set
        {
            BookmarkTypeProperty.SetValue(value);
        }
    }

	public Property<string> KingdomNameProperty
	{
		get
		{
			return this._privateKingdomNameProperty; 
		}
	}
    
    public string KingdomName
    {
        get
        {
            return KingdomNameProperty.GetValue(); 
        }
        set
        {
            KingdomNameProperty.SetValue(value);
        }
    }
    #endregion

    /// <summary>
    /// Opens the edit dialog for the bookmark's user location, wrapped in a WorldLocationData of
    /// its point and location. Does nothing when the bookmark has no user or no location.
    /// </summary>
    public void EditBtnClick()
    {
        if (_data.User == null || _data.User.Location == null)
            return;
        Data.WorldLocationData locationData = new Data.WorldLocationData(_data.User.Location.Point, _data.User.Location);
        PanelManager.ShowWorldLocationEditBookmarkDialog(locationData, true);
    }
    
    public void RemoveBtnClick()
    {
        PanelManager.ShowRemoveBookmark(_data.Key);
    }
    
    /// <summary>
    /// Plays the click sound. It then either moves the map to the bookmarked point or, in mail
    /// mode, selects the point in the mail manager and goes back one panel.
    /// </summary>
    public void GoBtnClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        if (!_forMail)
            CoreBase.Game.KingdomManager.NavigateToLocation(_data.Point);
        else
        {
            CoreBase.Game.MailManager.SelectBookmark(_data.Point);
            PanelManager.Back();
        }
    }
    /// <summary>
    /// Same as GoBtnClick, except that navigation passes true as the second argument of
    /// NavigateToLocation.
    /// </summary>
    public void GoTxtClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        if (!_forMail)
            CoreBase.Game.KingdomManager.NavigateToLocation(_data.Point, true);
        else
        {
            CoreBase.Game.MailManager.SelectBookmark(_data.Point);
            PanelManager.Back();
        }
    }
    
    /// <summary>
    /// Fills the bound properties from the bookmark in this order: kingdom label, mail flag, title,
    /// coordinates, button texts, type, then the icon.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

	    bool useEnemyKingdom = false;
		// The bookmark's kingdom is the Z of the user's city phantom when there is one, else the Z
		// of the user's location.
		int locationKingdomId = _data.User.CityPhantom != null ? _data.User.CityPhantom.Point.Z : _data.User.Location.Point.Z;
	    // Enemy colouring is considered only during an active kingdom competition and only when
	    // the bookmark lies in the enemy kingdom. It then also needs the player's current city,
	    // again taking its phantom's Z first, to be in a different kingdom.
	    if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive &&
			locationKingdomId == CoreBase.Game.CompetitionsManager.EnemyKingdomId && _data.User != null)
	    {
		    CityData currentCity = CoreBase.Game.User.CurrentCity;
			// Four cases pair phantom or plain Z on each side. Example: a bookmark phantom at Z 7
			// and a current city at Z 3 with no phantom differ, so the label turns enemy.
			if (_data.User.CityPhantom != null)
			{
				if (currentCity.CityPhantom != null)
				{
					if (_data.User.CityPhantom.Point.Z != currentCity.CityPhantom.Point.Z)
						useEnemyKingdom = true;
				}
				else
				{
					if (currentCity.Point.Z != _data.User.CityPhantom.Point.Z)
						useEnemyKingdom = true;
				}
			}
			else
			{
				if (currentCity.CityPhantom != null)
				{
					if (_data.User.Location.Point.Z != currentCity.CityPhantom.Point.Z)
						useEnemyKingdom = true;
				}
				else
				{
					if (currentCity.Point.Z != _data.User.Location.Point.Z)
						useEnemyKingdom = true;
				}
			}
	    }
		else
	    {
			KingdomName = GetMyKingdomColor() + CoreBase.Game.KingdomManager.KingdomsById[_data.Point.Z].Name + " #" + _data.Point.Z + "[-]";
	    }

	    // The label is set here in every case. The enemy form names the kingdom at the user
	    // location's Z; the own form uses the bookmark point's Z. For Z 3 that gives own tag +
	    // name + " #3" + "[-]".
	    if (useEnemyKingdom)
		    KingdomName = GetEnemyKingdomColor() + CoreBase.Game.KingdomManager.KingdomsById[_data.User.Location.Point.Z].Name +
			              " #" + _data.User.Location.Point.Z + "[-]";
	    else
		    KingdomName = GetMyKingdomColor() + CoreBase.Game.KingdomManager.KingdomsById[_data.Point.Z].Name + " #" + _data.Point.Z + "[-]";

        // Stored both in the field the click handlers read and in the bindable ForMail.
        _forMail = Data.Get<bool>("forMail");
        ForMail = _forMail;

		// An empty description falls back to a name chosen by location type. A stronghold gets the
		// city text, a competition zone gets the monster's name in the current language, and any
		// other type gets its entry in Locations.Name.
		if (_data.Description.Length == 0)
		{
			if (_data.User.Location.Type == LocationType.Stronghold)
				Title = Language.Stronghold_Dialog.City;
			else if (_data.User.Location.Type == LocationType.CompetitionZone)
			{
				// When the monster is unknown, or has no name in the current language, the title
				// uses the resource location name instead.
				CompetitionMonsterData monsterData = CoreBase.Game.CompetitionsManager.GetMonsterInformation(_data.MonsterId, _data.MonsterTimeId);
				if (monsterData == null)
					Title = Language.Locations.Name[(int) LocationType.Resource];
				else
					Title = monsterData.Names.ContainsKey(LanguageInitializer.currentLang) ? monsterData.Names[LanguageInitializer.currentLang] : Title = Language.Locations.Name[(int)LocationType.Resource];
			}
			else
				Title = Language.Locations.Name[(int) _data.User.Location.Type];
		}
		else
			Title = _data.Description;

        Position = Helper.CoordToUIString(_data.Point, true);
        EditBtnText = Language.Common.Edit;
        RemoveBtnText = Language.Common.Delete;
        // The Go button reads Add in mail mode and GoTo otherwise, matching what GoBtnClick does.
        GoBtnText = _forMail ? Language.Common.Add : Language.Common.GoTo;
        BookmarkType = _data.Type;

        UpdateIcon();
	}

    /// <summary>
    /// Returns the "Background" child of the row's Instance, looked up once and cached. Unity's
    /// object truth test also forces a new lookup if the cached object was destroyed. The result
    /// stays null while there is no Instance.
    /// </summary>
    public GameObject InnerContent
    {
        get
        {
            if (!_innerContent && Instance)
                _innerContent = Instance.transform.Find("Background").gameObject;
            return _innerContent;
        }
    }

    /// <summary>
    /// Picks the icon source by location type and passes it to SetImage together with
    /// ImageProperty.
    /// </summary>
    private void UpdateIcon()
    {
        // An image that is already set is kept as is.
        if (Image != null)
            return;
        // Competition zones use the monster's PreviewUrl, or the generic resource icon when the
        // monster is unknown.
        if (_data.User.Location.Type == LocationType.CompetitionZone)
        {
            var resource = CoreBase.Game.CompetitionsManager.GetMonsterInformation(_data.MonsterId, _data.MonsterTimeId);
            SetImage(ImageProperty, resource != null ? resource.PreviewUrl : DataHelper.GetLocationIconPath(LocationType.Resource, 1, 0, 0));
        }
        else if (DataHelper.IsMonsterResourceLocation(_data.User.Location.Type))
        {
            // Monster resource locations use the bookmark's own preview URL unless it is empty,
            // again falling back to the resource icon.
            SetImage(ImageProperty, _data.LocationPreviewUrl != string.Empty
                ? _data.LocationPreviewUrl
                : DataHelper.GetLocationIconPath(LocationType.Resource, 1, 0, 0));
        }
        else
            SetImage(ImageProperty, DataHelper.GetLocationIconPath(_data));
        // Nomads locations also get the "Unlit/BW" shader on the icon texture found at
        // GetIconPath. If no such child exists, the icon is left unchanged.
        if (_data.User.Location.Type == LocationType.Nomads)
        {
            Transform iconTransform = Instance.transform.Find(GetIconPath());
            if (iconTransform)
            {
                UITexture iconTexture = iconTransform.GetComponent<UITexture>();
                iconTexture.shader = Shader.Find("Unlit/BW");
            }
        }
    }

    /// <summary>
    /// Child path of the icon texture inside the row. It is virtual so a subclass with another
    /// layout can point elsewhere.
    /// </summary>
    protected virtual string GetIconPath()
    {
        return "Background/iconBackground/icon";
    }

    protected virtual string GetEnemyKingdomColor()
    {
	    return EnemyKingdom;
    }

    protected virtual string GetMyKingdomColor()
    {
	    return MyKingdom;
    }
}
