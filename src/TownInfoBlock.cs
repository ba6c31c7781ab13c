/*
 * Header block of the castle panel for the current user's city. It shows the city's name, level,
 * coordinates and icon through bindable EZData properties, and handles the rename, change-skin and
 * go-to-map buttons. The labels are filled once in CreateControls. After that, only the name is
 * updated, through the server's CityNameChanged event. The icon is recomputed every frame, so a
 * skin that expires or is bought shows up without rebuilding the control. The event subscription
 * made in the constructor is removed only in Clean.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class TownInfoBlock : DynamicControl
{
    #region Public
    /// <summary>
    /// A null or empty prefab falls back to the default castle TownInfoBlock prefab path.
    /// </summary>
    public TownInfoBlock(string prefab = null)
        : base(!string.IsNullOrEmpty(prefab) ? prefab : "BuildingsPanel/Castle/TownInfoBlock")
    {
        // This subscription stays active until Clean removes it.
        CoreBase.Server.City.CityNameChanged += CityNameChangedHandler;
    }

    /// <summary>
    /// Each bindable value below follows the same pattern: a readonly EZData.Property backing
    /// field, a getter exposing it for binding, and a plain wrapper that reads or writes its value.
    /// </summary>
    private readonly EZData.Property<string> _privateChangeNameLabelProperty = new EZData.Property<string>();

    public EZData.Property<string> ChangeNameLabelProperty
    {
        get { return _privateChangeNameLabelProperty; }
    }

    public string ChangeNameLabel
    {
        get
        {
            return ChangeNameLabelProperty.GetValue();
        }
        set
        {
            ChangeNameLabelProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTownNameLabelProperty = new EZData.Property<string>();

    public EZData.Property<string> TownNameLabelProperty
    {
        get { return _privateTownNameLabelProperty; }
    }

    public string TownNameLabel
    {
        get
        {
            return TownNameLabelProperty.GetValue();
        }
        set
        {
            TownNameLabelProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTownNameProperty = new EZData.Property<string>();

    public EZData.Property<string> TownNameProperty
    {
        get { return _privateTownNameProperty; }
    }

    public string TownName
    {
        get
        {
            return TownNameProperty.GetValue();
        }
        set
        {
            TownNameProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTownLevelLabelProperty = new EZData.Property<string>();

    public EZData.Property<string> TownLevelLabelProperty
    {
        get { return _privateTownLevelLabelProperty; }
    }

    public string TownLevelLabel
    {
        get
        {
            return TownLevelLabelProperty.GetValue();
        }
        set
        {
            TownLevelLabelProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTownCoordsLabelProperty = new EZData.Property<string>();

    public EZData.Property<string> TownCoordsLabelProperty
    {
        get { return _privateTownCoordsLabelProperty; }
    }

    public string TownCoordsLabel
    {
        get
        {
            return TownCoordsLabelProperty.GetValue();
        }
        set
        {
            TownCoordsLabelProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTownLevelProperty = new EZData.Property<string>();

    public EZData.Property<string> TownLevelProperty
    {
        get { return _privateTownLevelProperty; }
    }

    public string TownLevel
    {
        get
        {
            return TownLevelProperty.GetValue();
        }
        set
        {
            TownLevelProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTownCoordsProperty = new EZData.Property<string>();

    public EZData.Property<string> TownCoordsProperty
    {
        get { return _privateTownCoordsProperty; }
    }

    public string TownCoords
    {
        get
        {
            return TownCoordsProperty.GetValue();
        }
        set
        {
            TownCoordsProperty.SetValue(value);
        }
    }

    /// <summary>
    /// UpdateSkin fills this property through SetImage rather than through the TownIcon setter.
    /// </summary>
    private readonly EZData.Property<Texture2D> _privateTownIconProperty = new EZData.Property<Texture2D>();

    public EZData.Property<Texture2D> TownIconProperty
    {
        get { return _privateTownIconProperty; }
    }

    public Texture2D TownIcon
    {
        get
        {
            return TownIconProperty.GetValue();
        }
        set
        {
            TownIconProperty.SetValue(value);
        }
    }
    #endregion

    /// <summary>
    /// Shows the skin preview only while a boosted skin with a Skin object has at least 0.5
    /// remaining time. Otherwise it shows the city location icon for the castle's current level.
    /// </summary>
    private void UpdateSkin()
    {
        // Returns early until the game and user exist, since FrameUpdate can run before they are
        // set.
        if (CoreBase.Game == null || CoreBase.Game.User == null)
            return;
        if (CoreBase.Game.User.CurrentCity.BoostSkin == null || CoreBase.Game.User.CurrentCity.BoostSkin.Skin == null || CoreBase.Game.User.CurrentCity.BoostSkin.RemainingTime < 0.5)
            SetImage(TownIconProperty, DataHelper.GetLocationIconPath(LocationType.City, CoreBase.Game.User.CurrentCity.Castle.Level), false);
        else
            SetImage(TownIconProperty, CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Preview, false);
    }

    public override void Clean()
    {
        base.Clean();
        // Undoes the constructor's subscription, so the handler no longer writes into a cleaned
        // control.
        CoreBase.Server.City.CityNameChanged -= CityNameChangedHandler;
    }

    public void GotoLocation()
    {
        CoreBase.Game.KingdomManager.NavigateToLocation(CoreBase.Game.User.CurrentCity.Point);
    }

    /// <summary>
    /// The id is not checked, so every raised CityNameChanged event overwrites TownName.
    /// </summary>
    private void CityNameChangedHandler(int id, string name)
    {
        TownName = name;
    }

    public void ChangeNameClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);

        PanelManager.Instance.OpenPanel(typeof(ChangeTownNamePanel), new PanelData(), -1);
    }

    public void ChangeSkinClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);

        // The panel type comes from IoCSetup, so the concrete shop panel that opens is chosen
        // there.
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<CityBoostShopPanel>(), new PanelData(), -1);
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        // Polling each frame is how skin expiry and level changes reach the icon.
        UpdateSkin();
    }

    /// <summary>
    /// Level and coordinates are set only here and are not refreshed later.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        // The colon is appended in code, not taken from the localized string.
        TownNameLabel = Language.Stronghold_Dialog.City + ":";
        TownName = CoreBase.Game.User.CurrentCity.Name;

        TownLevelLabel = DataHelper.GetTownLevelLabel();
        TownLevel = CoreBase.Game.User.CurrentCity.Castle.Level.ToString();

        TownCoordsLabel = Language.Stronghold_Dialog.Coordinates;
        TownCoords = Helper.CoordToUIString(CoreBase.Game.User.CurrentCity.Point, true);

        ChangeNameLabel = Language.Stronghold_Dialog.Connected_Win_Name_ChangeCityName;

        // Sets the icon right away, so it is not blank until the first FrameUpdate.
        UpdateSkin();
    }
}
