/*
 * Shows the level and remaining resource amount for a world location. For resource or monster
 * resource locations it also shows a localized caption and icon for the resource kind.
 * UpdateControls stores the location type in ResourceType, and a switch maps each type, base and
 * T4 alike, to a caption and one of the virtual icon loaders that subclasses can redirect.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class WorldLocationInfoBlock : DialogControl
{
    #region Controls

    private readonly Property<Texture2D> _privateResourceIconProperty = new Property<Texture2D>();

    public Property<Texture2D> ResourceIconProperty
    {
        get { return _privateResourceIconProperty; }
    }

    public Texture2D ResourceIcon
    {
        get { return ResourceIconProperty.GetValue(); }
        set { ResourceIconProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateLevelTextProperty = new Property<string>();

    public Property<string> LevelTextProperty
    {
        get { return _privateLevelTextProperty; }
    }

    public string LevelText
    {
        get { return LevelTextProperty.GetValue(); }
        set { LevelTextProperty.SetValue(value); }
    }

    private readonly Property<int> _privateLevelProperty = new Property<int>();

    public Property<int> LevelProperty
    {
        get { return _privateLevelProperty; }
    }

    public int Level
    {
        get { return LevelProperty.GetValue(); }
        set { LevelProperty.SetValue(value); }
    }

    private readonly Property<string> _privateResourcesTextProperty = new Property<string>();

    public Property<string> ResourcesTextProperty
    {
        get { return _privateResourcesTextProperty; }
    }

    public string ResourcesText
    {
        get { return ResourcesTextProperty.GetValue(); }
        set { ResourcesTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateResourcesProperty = new Property<string>();

    public Property<string> ResourcesProperty
    {
        get { return _privateResourcesProperty; }
    }

    public string Resources
    {
        get { return ResourcesProperty.GetValue(); }
        set { ResourcesProperty.SetValue(value); }
    }

    private readonly Property<int> _privateResourceTypeProperty = new Property<int>();

    public Property<int> ResourceTypeProperty
    {
        get { return _privateResourceTypeProperty; }
    }

    public int ResourceType
    {
        get { return ResourceTypeProperty.GetValue(); }
        set { ResourceTypeProperty.SetValue(value); }
    }

    #endregion

    public WorldLocationInfoBlock()
        : base("World/LocationInfoBlock")
    {
    }

    /// <summary>
    /// Level and Resources are set for every location. The caption and icon are set only when the
    /// type matches a case; otherwise they keep whatever values they held before.
    /// </summary>
    protected override void UpdateControls()
    {
        base.UpdateControls();

        LevelText = Language.Locations_Dialog.LocationLevel;
        var worldLocation = Data.WorldLocation;
        Level = worldLocation.Data.Level;
        Resources = Helper.ConvertIntNumberToString(worldLocation.Data.ResourceQuantity);
        
        if (DataHelper.IsResourceLocation(worldLocation) || DataHelper.IsMonsterResourceLocation(worldLocation))
        {
            // The enum is stored as int for binding, so each case casts its enum member to compare
            // against it.
            ResourceType = (int)worldLocation.Data.Type;

            switch (ResourceType)
            {
                case(int)LocationType.Field:
                case(int)LocationType.FieldT4:
                    ResourcesText = Language.Locations_Dialog.FoodAmount;
                    LoadFoodIcon();
                    break;
                case(int)LocationType.Mine:
                case(int)LocationType.MineT4:
                    ResourcesText = Language.Locations_Dialog.MetalAmount;
                    LoadMetalIcon();
                    break;
                case(int)LocationType.Quarry:
                case(int)LocationType.QuarryT4:
                    ResourcesText = Language.Locations_Dialog.StoneAmount;
                    LoadStoneIcon();
                    break;
                case(int)LocationType.Sawmill:
                case(int)LocationType.SawmillT4:
                    ResourcesText = Language.Locations_Dialog.WoodAmount;
                    LoadWoodIcon();
                    break;
                case(int)LocationType.SilverMine:
                case(int)LocationType.SilverMineT4:
                    ResourcesText = Language.Locations_Dialog.SilverAmount;
                    LoadSilverIcon();
                    break;
                case(int)LocationType.GoldMine:
                case(int)LocationType.GoldMineT4:
                // StoneMountainT8 shares the gold caption and icon with the gold mines.
                case(int)LocationType.StoneMountainT8:
                    ResourcesText = Language.Locations_Dialog.GoldAmount;
                    LoadGoldIcon();
                    break;
            }
        }
    }

    /// <summary>
    /// Food, metal, stone, wood and silver icons come from the market texture set.
    /// </summary>
    protected virtual void LoadFoodIcon()
    {
        SetImageFromResource(ResourceIconProperty, "market/market_food");
    }

    protected virtual void LoadMetalIcon()
    {
        SetImageFromResource(ResourceIconProperty, "market/market_metal");
    }

    protected virtual void LoadStoneIcon()
    {
        SetImageFromResource(ResourceIconProperty, "market/market_stone");
    }

    protected virtual void LoadWoodIcon()
    {
        SetImageFromResource(ResourceIconProperty, "market/market_wood");
    }

    protected virtual void LoadSilverIcon()
    {
        SetImageFromResource(ResourceIconProperty, "market/market_silver");
    }

    /// <summary>
    /// Gold uses the bonuses texture set and passes an extra true flag to SetImageFromResource,
    /// unlike the market icons.
    /// </summary>
    protected virtual void LoadGoldIcon()
    {
        SetImageFromResource(ResourceIconProperty, "bonuses/gold", true);
    }
}
