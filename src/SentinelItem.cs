/*
 * Builds one row of the sentinel search list from a LocationData. It binds level, coordinates,
 * distance, icon and flags to EZData properties, and hosts a child SentinelLocation chosen by
 * location type. CreateControls sets the kingdom, bonus-gold and shield flags once, then
 * UpdateItem fills in the rest. UpdateData swaps in new location data and reruns UpdateItem, which
 * replaces the child and copies the new child's State into LocationOwnerState.
 */
using System;
using System.Globalization;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Object = UnityEngine.Object;

public class SentinelItem : DynamicControl
{
    /// <summary>
    /// Cached Background child of the instance, looked up lazily by InnerContent.
    /// </summary>
    private GameObject _innerContent;

    /// <summary>
    /// Wraps the current LocationData with its own point; UpdateData replaces it.
    /// </summary>
    private WorldLocationData _worldLocationData;

    /// <summary>
    /// The type-specific child row, cleaned and dropped each time CreateLocationContent runs.
    /// </summary>
    private SentinelLocation _locationContent;

    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

    private readonly EZData.Property<string> _privateLevelTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateLinkTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateDistanceTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<int> _privateLocationOwnerStateProperty = new EZData.Property<int>();

    private readonly EZData.Property<Texture2D> _privateCityIconProperty = new EZData.Property<Texture2D>();

    private readonly EZData.Property<string> _privateProgressStringProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateIsEnemyKingdomProperty = new EZData.Property<bool>();

    private readonly EZData.Property<bool> _privateIsFriendlyKingdomProperty = new EZData.Property<bool>();

    private readonly EZData.Property<bool> _privateIsBonusGoldLairProperty = new EZData.Property<bool>();

    private readonly EZData.Property<bool> _privateIsUnderShieldProperty = new EZData.Property<bool>();

    /// <summary>
    /// Passes the row's prefab path to the base and wraps the data right away.
    /// </summary>
    public SentinelItem(LocationData locationData): base("BuildingsPanel/Sentinel/SearchTab/Item/SentinelItem")
    {
        _worldLocationData = GetWorldLocationData(locationData);
    }

    public event EmptyHandler OnUpdateItemData;

    public EZData.Property<Texture2D> ImageProperty
    {
        get
        {
            return _privateImageProperty;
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

    public EZData.Property<string> LevelTextProperty
    {
        get
        {
            return _privateLevelTextProperty;
        }
    }

    public string LevelText
    {
        get
        {
            return LevelTextProperty.GetValue();
        }
        set
        {
            LevelTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> LinkTextProperty
    {
        get
        {
            return _privateLinkTextProperty;
        }
    }

    public string LinkText
    {
        get
        {
            return LinkTextProperty.GetValue();
        }
        set
        {
            LinkTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> DistanceTextProperty
    {
        get
        {
            return _privateDistanceTextProperty;
        }
    }

    public string DistanceText
    {
        get
        {
            return DistanceTextProperty.GetValue();
        }
        set
        {
            DistanceTextProperty.SetValue(value);
        }
    }

    public EZData.Property<int> LocationOwnerStateProperty
    {
        get
        {
            return _privateLocationOwnerStateProperty;
        }
    }

    public int LocationOwnerState
    {
        get
        {
            return LocationOwnerStateProperty.GetValue();
        }
        set
        {
            LocationOwnerStateProperty.SetValue(value);
        }
    }

    public EZData.Property<Texture2D> CityIconProperty
    {
        get
        {
            return _privateCityIconProperty;
        }
    }

    public Texture2D CityIcon
    {
        get
        {
            return CityIconProperty.GetValue();
        }
        set
        {
            CityIconProperty.SetValue(value);
        }
    }

    public EZData.Property<string> ProgressStringProperty
    {
        get
        {
            return _privateProgressStringProperty;
        }
    }

    public string ProgressString
    {
        get
        {
            return ProgressStringProperty.GetValue();
        }
        set
        {
            ProgressStringProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> IsEnemyKingdomProperty
    {
        get
        {
            return _privateIsEnemyKingdomProperty;
        }
    }

    public bool IsEnemyKingdom
    {
        get
        {
            return IsEnemyKingdomProperty.GetValue();
        }
        set
        {
            IsEnemyKingdomProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> IsFriendlyKingdomProperty
    {
        get
        {
            return _privateIsFriendlyKingdomProperty;
        }
    }

    public bool IsFriendlyKingdom
    {
        get
        {
            return IsFriendlyKingdomProperty.GetValue();
        }
        set
        {
            IsFriendlyKingdomProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> IsBonusGoldLairProperty
    {
        get
        {
            return _privateIsBonusGoldLairProperty;
        }
    }

    public bool IsBonusGoldLair
    {
        get
        {
            return IsBonusGoldLairProperty.GetValue();
        }
        set
        {
            IsBonusGoldLairProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> IsUnderShieldProperty
    {
        get
        {
            return _privateIsUnderShieldProperty;
        }
    }

    public bool IsUnderShield
    {
        get
        {
            return IsUnderShieldProperty.GetValue();
        }
        set
        {
            IsUnderShieldProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Looks up Background under the instance on first use. Unity's object truthiness makes the
    /// lookup run again if the cached object was destroyed. While there is no instance, it returns
    /// the cached value, which may be null.
    /// </summary>
    public GameObject InnerContent
    {
        get
        {
            if (!_innerContent && Instance)
            {
                _innerContent = Instance.transform.Find("Background").gameObject;
            }

            return _innerContent;
        }
    }

    /// <summary>
    /// Replaces the data and rebuilds the row, including a fresh child location.
    /// </summary>
    public void UpdateData(LocationData locationData)
    {
        _worldLocationData = GetWorldLocationData(locationData);
        UpdateItem();
    }

    /// <summary>
    /// Virtual so a subclass can format the coordinate text differently.
    /// </summary>
    public virtual void UpdateLinkText()
    {
        LinkText = Helper.CoordToUIString(_worldLocationData.Data.Point);
    }

    /// <summary>
    /// CreateLocationContent runs first because the owner state read at the end comes from the new
    /// child.
    /// </summary>
    private void UpdateItem()
    {
        CreateLocationContent();
        UpdateLinkText();
        UpdateDistanceText(_worldLocationData);
        // Towns show the owner's city level when the owner is known.
        if (_worldLocationData.Data.Type == LocationType.Town && _worldLocationData.Data.User != null)
        {
            LevelText = _worldLocationData.Data.User.CityLevel.ToString(CultureInfo.InvariantCulture);
        }
        else
        {
            LevelText = _worldLocationData.Data.Level.ToString(CultureInfo.InvariantCulture);
        }

        UpdateIcon();

        // CreateLocationContent returns without a child for unlisted types, so _locationContent
        // can be null here.
        if (_locationContent != null)
        {
            LocationOwnerState = (int)_locationContent.State;
        }
    }

    /// <summary>
    /// Moves the kingdom view to this location's point.
    /// </summary>
    public void GoToPoint()
    {
        CoreBase.Game.KingdomManager.NavigateToLocation(_worldLocationData.Data.Point);
    }

    /// <summary>
    /// Kingdom flags apply only to towns whose owner has a city phantom, and kingdoms are compared
    /// by the Z of their points. If the user's city has a phantom, a different Z sets
    /// IsEnemyKingdom and an equal Z sets IsFriendlyKingdom. Otherwise the user's city point Z is
    /// used and only the enemy flag can be set; for example, owner phantom Z 3 against user Z 5
    /// marks an enemy kingdom.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        if (_worldLocationData.Data.Type == LocationType.Town && _worldLocationData.Data.User != null && _worldLocationData.Data.User.CityPhantom != null)
        {
            if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
            {
                if (_worldLocationData.Data.User.CityPhantom.Point.Z != CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z)
                {
                    IsEnemyKingdom = true;
                }
                else
                {
                    IsFriendlyKingdom = true;
                }
            }
            else if (CoreBase.Game.User.CurrentCity.Point.Z != _worldLocationData.Data.User.CityPhantom.Point.Z)
            {
                IsEnemyKingdom = true;
            }
        }

        // Same test ResourceLocation uses to start its gold countdown: Goldmine type or level
        // above 6.
        IsBonusGoldLair = _worldLocationData.Data.Type == LocationType.Goldmine || _worldLocationData.Data.Level > 6;
        // A null Boosts collection means no shield.
        IsUnderShield = _worldLocationData.Data.Boosts != null && _worldLocationData.Data.Boosts.ContainsKey(BoostType.CityShield);
        UpdateItem();
    }

    /// <summary>
    /// Cleans any previous child, then resolves a new one through IoCSetup by location type:
    /// CityLocation for towns, ResourceLocation for resource and mine types, MonsterLocation for
    /// competitions. ResourceLocation is abstract, so the container supplies a concrete type for
    /// it. Unlisted types return early and leave no child.
    /// </summary>
    protected virtual void CreateLocationContent()
    {
        if (_locationContent != null)
        {
            _locationContent.Clean();
            _locationContent = null;
        }

        switch (_worldLocationData.Data.Type)
        {
            case LocationType.Town:
                _locationContent = IoCSetup.Resolve<CityLocation>(_worldLocationData);
                break;
            case LocationType.FoodProduction:
            case LocationType.StoneProduction:
            case LocationType.MetalProduction:
            case LocationType.LumberProduction:
            case LocationType.SilverProduction:
            case LocationType.GoldResource:
            case LocationType.InvasionNPC:
            case LocationType.FoodFarm:
            case LocationType.WoodMill:
            case LocationType.IronMine:
            case LocationType.StoneQuarry:
            case LocationType.SilverMine:
            case LocationType.GoldMine:
            case LocationType.Goldmine:
                _locationContent = IoCSetup.Resolve<ResourceLocation>(_worldLocationData);
                break;
            case LocationType.Competition:
                _locationContent = IoCSetup.Resolve<MonsterLocation>(_worldLocationData);
                break;
            default:
                return;
        }

        // Only reached when a child was resolved, so AddChild never receives null here.
        AddChild(_locationContent);
        Update();
    }

    /// <summary>
    /// Distance from the user's current city, rounded to a whole number and placed in the localized
    /// template, so 12.6 becomes 13.
    /// </summary>
    protected virtual void UpdateDistanceText(WorldLocationData data)
    {
        DistanceText = string.Format(Language.WatchTower_Dialog.Distance, Mathf.RoundToInt(data.Data.Point.DistanceTo(CoreBase.Game.User.CurrentCity.Point)));
    }

    /// <summary>
    /// Picks the image source. Competitions use the monster preview, and the image is left
    /// unchanged when monster info is missing. Monster resource locations use the lair preview;
    /// everything else uses the generic location icon path.
    /// </summary>
    private void UpdateIcon()
    {
        LocationType type = _worldLocationData.Data.Type;
        if (type == LocationType.Competition)
        {
            CompetitionMonsterData monsterData = CoreBase.Game.CompetitionsManager.GetMonsterInformation(_worldLocationData.Data.MonsterId, _worldLocationData.Data.MonsterTimeId);
            if (monsterData != null)
            {
                SetImage(ImageProperty, monsterData.PreviewUrl);
            }
        }
        else if (DataHelper.IsMonsterResourceLocation(_worldLocationData))
        {
            SetImage(ImageProperty, _worldLocationData.Data.LairPreview);
        }
        else
        {
            SetImage(ImageProperty, DataHelper.GetLocationIconPath(_worldLocationData));
        }
    }

    /// <summary>
    /// Uses the location's own point as the world position.
    /// </summary>
    private WorldLocationData GetWorldLocationData(LocationData locationData)
    {
        return new WorldLocationData(locationData.Point, locationData);
    }
}
