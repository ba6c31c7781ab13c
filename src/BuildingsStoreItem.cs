/*
 * One tile in the building store list, binding a name, a short description, warning and lock
 * flags, a store icon and a press effect. SetBuilding fills the bound values from a Building;
 * passing null only clears the image, which is what Pooled does when the item returns to its pool.
 * PressStart and PressEnd toggle the press effect. Click opens the building panel for this tile's
 * city and placement with the chosen building.
 */
using Data;
using DictionaryInfo;
using EZData;
using UnityEngine;

public class BuildingsStoreItem : DynamicControl
{
    /// <summary>
    /// This class sets it only through SetBuilding; Click passes it on to the building panel.
    /// </summary>
    public Building Building;

    private readonly Property<string> _privateNameProperty = new Property<string>();

    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    private readonly Property<bool> _privateWarningVisibleProperty = new Property<bool>();

    private readonly Property<Texture2D> _privateBuildingImageProperty = new Property<Texture2D>();

    private readonly Property<bool> _privateLockVisibleProperty = new Property<bool>();

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    private readonly Property<GameObject> _privateTutorialRectGameObjectProperty = new Property<GameObject>();

    public BuildingsStoreItem()
        : base("BuildingsStorePanel/BuildingsStoreItem")
    {
    }

    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }
    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }


    public Property<bool> WarningVisibleProperty
    {
        get { return _privateWarningVisibleProperty; }
    }

    public bool WarningVisible
    {
        get { return WarningVisibleProperty.GetValue(); }
        set { WarningVisibleProperty.SetValue(value); }
    }


    public Property<Texture2D> BuildingImageProperty
    {
        get { return _privateBuildingImageProperty; }
    }

    public Texture2D BuildingImage
    {
        get { return BuildingImageProperty.GetValue(); }
        set { BuildingImageProperty.SetValue(value); }
    }


    public Property<bool> LockVisibleProperty
    {
        get { return _privateLockVisibleProperty; }
    }

    public bool LockVisible
    {
        get { return LockVisibleProperty.GetValue(); }
        set { LockVisibleProperty.SetValue(value); }
    }

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    public Property<GameObject> TutorialRectGameObjectProperty
    {
        get { return _privateTutorialRectGameObjectProperty; }
    }

    public GameObject TutorialRectGameObject
    {
        get { return TutorialRectGameObjectProperty.GetValue(); }
        set { TutorialRectGameObjectProperty.SetValue(value); }
    }

    public void Click()
    {
        // Data supplies the city and placement; Building may be null after pooling.
        PanelManager.OpenBuildingPanel(Data.CityId, Data.PlacementId, Building);
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public void SetBuilding(Building building)
    {
        Building = building;

        // Null leaves the name, description and flags as they were; only the image is cleared.
        if (Building == null)
        {
            SetImage(BuildingImageProperty, null);
            return;
        }

        Name = DataHelper.GetBuildingName(Building, 0);
        // For Id 20, the first child label with font size 28 is reduced to 25. The break stops
        // after one label, and a label already at 25 from an earlier call is not matched again.
        if (Building.Id == 20)
        {
            UILabel[] labels = ContentTransform.GetComponentsInChildren<UILabel>();
            for (int i = 0; i < labels.Length; i++)
            {
                if (labels[i].fontSize == 28)
                {
                    labels[i].fontSize = 25;
                    break;
                }
            }
        }
        Description = DataHelper.GetBuildingDescriptionShort(Building, 0);

        // Requirements are checked for level 1 of the building in this tile's city.
        Condition upgradeProblems = DataHelper.GetUpgradeProblems(Data.CityId, 1, Building);
        // Any unmet requirement shows both the warning and the lock; a null result or an empty
        // requirement list hides both.
        bool hasWarning = upgradeProblems != null && upgradeProblems.Requirements.Count > 0;
        WarningVisible = hasWarning;
        LockVisible = hasWarning;

        SetImage(BuildingImageProperty, DataHelper.GetBuildingStoreIcon(Building, 0));
    }

    public override void Pooled()
    {
        base.Pooled();
        // Resets the pooled item so it no longer refers to a building and shows no icon.
        SetBuilding(null);
    }
}
