/*
 * Fills a building's description panel from Data and binds an icon's grey-out state. A building
 * definition under "building" is treated as not yet built: it shows the store icon and is locked
 * if any level-1 requirements are unmet. Otherwise a "buildingData" entry supplies the
 * description, the level line and the level-specific image.
 */
using UnityEngine;

/// <summary>
/// Блок описания строения 
/// </summary>
public class BuildingDescriptionBlock : DescriptionBlock
{
    public BuildingDescriptionBlock() : base(null)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Fills the panel once at creation instead of waiting for the first building update.
        BuildingsUpdated();
    }

    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();

        if (Data == null) return;
        // Reset first so that the "buildingData" path and the early returns never leave an old
        // lock in place.
        IsLock = false;
        DictionaryInfo.Building building = Data.Get<DictionaryInfo.Building>("building");
        if (building != null)
        {
            Description = DataHelper.GetBuildingDescription(building);
            UpdateAdditionalInfo(null);

            SetImage(BuildingImageProperty, DataHelper.GetBuildingStoreIcon(building));
            // Checks what stands in the way of reaching level 1 in this city. Any requirement
            // locks the panel.
            var problems = DataHelper.GetUpgradeProblems(Data.CityId, 1, building);
            IsLock = (problems != null && problems.Requirements.Count > 0);
            return;
        }

        var data = Data.Get<Data.BuildingData>("buildingData");
        if (data == null) return;

        Description = DataHelper.GetBuildingDescription(data.Building);
        UpdateAdditionalInfo(data);
        SetImage(BuildingImageProperty, DataHelper.GetBuildingLevelIcon(data));
    }

    /// <summary>
    /// Hides the level line for missing or level-0 data. Otherwise it formats level and maximum,
    /// for example 3 and 25.
    /// </summary>
    protected virtual void UpdateAdditionalInfo(Data.BuildingData data)
    {
        if (data == null || data.Level == 0)
        {
            AdditionalInfo = string.Empty;
            AdditionalInfoVisibility = false;
            return;
        }

        AdditionalInfo = string.Format(Language.BuildingInfo.LevelOfBuilding, data.Level, data.Building.MaxLevel);
        AdditionalInfoVisibility = true;
    }
}

/// <summary>
/// Greys the icon by swapping its shader: "Unlit/BW" when the bound value is true,
/// "Unlit/Transparent Colored" otherwise.
/// </summary>
internal class BuildingDescriptionIconBinding : NguiBooleanBinding
{

	public UITexture Icon;

	protected override void ApplyNewValue(bool value)
	{
		if (Icon == null) return;

		Shader shader = value ? Shader.Find("Unlit/BW") : Shader.Find("Unlit/Transparent Colored");
		Icon.shader = shader;
	}
}
