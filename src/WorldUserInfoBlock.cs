/*
 * Fills the world-map block describing the owner of a selected location from Data.WorldLocation:
 * avatar, name, power, alliance and, while active, a dignity title. UpdateControls guards against
 * missing location data, hides the block when there is no owner or the location is one of this
 * city's resource locations, and sets the marker and enemy flags by comparing the Z coordinate of
 * city and phantom points. The detail button requests the owner's statistics and opens the enemy
 * player panel on reply; the dignity button opens the wonder panel. Subclasses can pass another
 * prefab and restyle the power and alliance text.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class WorldUserInfoBlock : DialogControl
{
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<string> _privateLevelProperty = new Property<string>();
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    private readonly Property<bool> _privateDignityIconVisibleProperty = new Property<bool>();
    private readonly Property<Texture2D> _privateDignityImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateDignityCaptionProperty = new Property<string>();
    private readonly Property<string> _privateDignityNameProperty = new Property<string>();
    private readonly Property<string> _privateAllianceProperty = new Property<string>();
    private readonly Property<string> _privatePowerProperty = new Property<string>();
    private readonly Property<bool> _privateMarkerIsEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateIsEnemyProperty = new Property<bool>();
    private readonly Property<bool> _privateIsNewbieProperty = new Property<bool>();
    
    private Data.UserStatistic _userStatistic;

    public WorldUserInfoBlock() : this(null)
    {
    }

    /// <summary>
    /// A null or empty prefab falls back to the default block, which is how the public constructor
    /// gets it.
    /// </summary>
    protected WorldUserInfoBlock(string prefab) 
        : base(string.IsNullOrEmpty(prefab) ? "World/UserInfoBlock" : prefab)
    {
    }

    #region Properties
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }
    
    public Property<string> LevelProperty
    {
        get { return _privateLevelProperty; }
    }

    public string Level
    {
        get { return LevelProperty.GetValue(); }
        set { LevelProperty.SetValue(value); }
    }

    public Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    public Property<bool> DignityIconVisibleProperty
    {
        get { return _privateDignityIconVisibleProperty; }
    }

    public bool DignityIconVisible
    {
        get { return DignityIconVisibleProperty.GetValue(); }
        set { DignityIconVisibleProperty.SetValue(value); }
    }
    
    public Property<Texture2D> DignityImageProperty
    {
        get { return _privateDignityImageProperty; }
    }

    public Texture2D DignityImage
    {
        get { return DignityImageProperty.GetValue(); }
        set { DignityImageProperty.SetValue(value); }
    }

    public Property<string> DignityCaptionProperty
    {
        get { return _privateDignityCaptionProperty; }
    }

    public string DignityCaption
    {
        get { return DignityCaptionProperty.GetValue(); }
        set { DignityCaptionProperty.SetValue(value); }
    }
    
    public Property<string> DignityNameProperty
    {
        get { return _privateDignityNameProperty; }
    }

    public string DignityName
    {
        get { return DignityNameProperty.GetValue(); }
        set { DignityNameProperty.SetValue(value); }
    }

    public Property<string> AllianceProperty
    {
        get { return _privateAllianceProperty; }
    }

    public string Alliance
    {
        get { return AllianceProperty.GetValue(); }
        set { AllianceProperty.SetValue(value); }
    }
    
    public Property<string> PowerProperty
    {
        get { return _privatePowerProperty; }
    }

    public string Power
    {
        get { return PowerProperty.GetValue(); }
        set { PowerProperty.SetValue(value); }
    }
    
    public Property<bool> MarkerIsEnabledProperty
    {
        get { return _privateMarkerIsEnabledProperty; }
    }

    public bool MarkerIsEnabled
    {
        get { return MarkerIsEnabledProperty.GetValue(); }
        set { MarkerIsEnabledProperty.SetValue(value); }
    }
    
    public Property<bool> IsEnemyProperty
    {
        get { return _privateIsEnemyProperty; }
    }

    public bool IsEnemy
    {
        get { return IsEnemyProperty.GetValue(); }
        set { IsEnemyProperty.SetValue(value); }
    }
    
    public Property<bool> IsNewbieProperty
    {
        get { return _privateIsNewbieProperty; }
    }

    public bool IsNewbie
    {
        get { return IsNewbieProperty.GetValue(); }
        set { IsNewbieProperty.SetValue(value); }
    }
    #endregion
    
    
    /// <summary>
    /// Removing before adding keeps exactly one subscription however often the button is pressed;
    /// the handler drops it again on the first reply.
    /// </summary>
    public void DetailBtnClick()
    {
        CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
        CoreBase.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
        // Expects the location to carry data with a user.
        CoreBase.Game.EnemyManager.RequestStatistic(Data.WorldLocation.Data.User.Id);
    }
    
    /// <summary>
    /// Uses the Z coordinate of the owner's phantom city point as the wonder id when there is one,
    /// otherwise the location's own point Z.
    /// </summary>
    public void DignityClick()
    {
        int wonderId;
        if (Data.WorldLocation.Data != null && Data.WorldLocation.Data.User != null &&
            Data.WorldLocation.Data.User.CityPhantom != null)
        {
            wonderId = Data.WorldLocation.Data.User.CityPhantom.Point.Z;
        }
        else
        {
            wonderId = Data.WorldLocation.Point.Z;
        }
        PanelManager.ShowWorldWonderPanel(null, wonderId, true);
    }


    #region Redefined Methods

    /// <summary>
    /// Also removes the statistics handler in case a requested reply had not arrived before
    /// cleanup.
    /// </summary>
    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
    }
    
    protected override void UpdateControls()
    {
        base.UpdateControls();

        if (Data == null || Data.WorldLocation == null)
        {
            return;
        }

        Data.WorldLocationData locationData = Data.WorldLocation;

        if (locationData == null)
        {
            return;
        }
        if (locationData.Data == null)
        {
            return;
        }
        
        Data.UserData user = locationData.Data.User;

        if (user != null && user.Id != CoreBase.Game.User.Id && user.CityPhantom != null)
        {
            // Without a phantom of our own, a Z match between our current city and the location
            // marks the owner as an enemy; with one, a match of both phantom Z values marks them
            // as not an enemy.
            if (CoreBase.Game.User.CurrentCity.CityPhantom == null)
            {
                if (CoreBase.Game.User.CurrentCity.Point.Z == locationData.Point.Z)
                {
                    MarkerIsEnabled = true;
                    IsEnemy = true;
                }
            }
            else
            {
                if (CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z == user.CityPhantom.Point.Z)
                {
                    MarkerIsEnabled = true;
                    IsEnemy = false;
                }
            }
        }

        if (user == null)
        {
            Visible = false;
        }
        else
        {
            // A location that KingdomManager reports as a resource location of this city hides the
            // block even though it has a user.
            if (CoreBase.Game.KingdomManager.IsMyResourceLocation(locationData, Data.CityId))
            {
                Visible = false;
            }
            else if (user.Id == CoreBase.Game.User.Id)
            {
                Visible = true;
                UpdateDignity();
            }
            else
            {
                Visible = true;
                UpdateDignity();
            }
        }

        // Hidden blocks stop here, so avatar loading and text formatting happen only for visible
        // ones.
        if (!Visible)
        {
            return;
        }

        string isMyLocationText = locationData.IsMyLocation &&
                                  !DataHelper.IsResourceLocation(locationData)
            ? " (" + Language.Bookmarks_Dialog.ThisIsYourCity + ")"
            : string.Empty;

        Helper.LoadUserAvatar(locationData.Data.User, ImageProperty);
        Name = DataHelper.GetUserName(locationData.Data.User);

        // The power total gets "," thousands separators and goes into PowerStringPattern, which
        // subclasses can restyle.
        Power = string.Format(PowerStringPattern, Helper.FormatNumberWithSeparator(locationData.Data.User.PowerTotal, ",", false));

        Alliance = SetAllianceName();
    }
    #endregion
    
    
    /// <summary>
    /// NGUI colour tags: caption in one colour, value in another, each closed by [-].
    /// </summary>
    protected virtual string PowerStringPattern
    {
        get
        {
            return "[dca563]" + Language.Locations_Dialog.Power + "[-] [FFe49c]{0}[-]";
        }
    }

    protected virtual string AllianceStringPattern
    {
        get
        {
            return "[dca563]" + Language.Bookmarks_Dialog.Alliance + ": [-] [FFe49c]{0}[-]";
        }
    }

    /// <summary>
    /// The "missing" text is shown for an empty name and for a user without an alliance.
    /// </summary>
    protected virtual string SetAllianceName()
    {
        var alliance = GetLocationAlliance();
        // Formats through AllianceStringPattern so subclasses change only the styling.
        return string.Format(AllianceStringPattern,
            alliance != null && alliance.Name != string.Empty
                ? alliance.Name
                : Language.Locations_Dialog.IsMissing);
    }

    /// <summary>
    /// Shows title caption, name and image while HasDignity holds, otherwise clears all three so a
    /// previous location's dignity does not remain.
    /// </summary>
    private void UpdateDignity()
    {
        DignityIconVisible = HasDignity;

        if (HasDignity)
        {
            DignityCaption = Language.Locations_Dialog.Title;
            // Title names are indexed by the integer value of DignityId; [u] underlines the name.
            DignityName = string.Format("[u]{0}[-]",
                Language.PlaceOfPower_Title_Dialog.Titles_Name[(int)Data.WorldLocation.Data.DignityId].Value);
            SetImage(DignityImageProperty, CoreBase.Game.Dictionary.Dignities[Data.WorldLocation.Data.DignityId].Image);
        }
        else
        {
            DignityCaption = string.Empty;
            DignityName = string.Empty;
            DignityImage = null;
        }
    }

    /// <summary>
    /// Null when the location has no user; expects Data.WorldLocation.Data to be present, which
    /// UpdateControls checks first.
    /// </summary>
    protected Data.AllianceData GetLocationAlliance()
    {
        Data.UserData user = Data.WorldLocation.Data.User;

        return user != null ? user.Alliance : null;
    }

    /// <summary>
    /// True only for a set dignity with time left; DignityLeftTime of 0 or less counts as no
    /// dignity.
    /// </summary>
    protected bool HasDignity
    {
        get { return Data.WorldLocation.Data.DignityId != DignityId.None && Data.WorldLocation.Data.DignityLeftTime > 0; }
    }

    /// <summary>
    /// Unsubscribes first so one request opens one panel, then keeps the statistic and opens the
    /// enemy panel on its info tab.
    /// </summary>
    private void EnemyManager_StatisticReceived(Data.UserStatistic v)
    {
        CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
        _userStatistic = v;
        PanelManager.ShowEnemyPlayerPanel(v, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
    }
}
