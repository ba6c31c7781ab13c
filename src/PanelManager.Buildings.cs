/*
 * Opens panels for buildings, placements, researches, units and resource purchases. Most paths end
 * in OpenBuildingPanel for a built building, which sets the city, placement and building and adds
 * a tab and required level only when they are given. OpenBuildingByType finds the city's building
 * of a type and, when there is none, shows the impossible-action message instead. The fixed tab
 * numbers the shortcuts pass are tab indices of the building panel, and they are used as given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public partial class PanelManager
{

	/// <summary>
	/// -1 for the tab and 0 for the level mean "not given", so their keys are left out. The delay
	/// goes straight to OpenPanel.
	/// </summary>
	public static void OpenBuildingPanel(Data.BuildingData building, int tabIndex = -1, int requiredLevel = 0, float delay = -1f)
	{
		// A missing building opens nothing and gives no message.
		if (building == null) return;
		var data = CityData(building.CityId);
		data.PlacementId = building.PlacementId;
		data.Set("buildingData", building);
		// Tab 0 is a real tab and is stored, while any negative value leaves the panel on its own
		// default tab.
		if (tabIndex >= 0) data.Set("tabIndex", tabIndex);
		if (requiredLevel > 0) data.Set("requiredLevel", requiredLevel);
		Instance.OpenPanel(typeof(BuildingPanel), data, delay);
	}

	/// <summary>The panel of a building not built yet, for the given placement.</summary>
	public static void OpenBuildingPanel(int cityId, int placementId, DictionaryInfo.Building building)
	{
		var data = CityData(cityId);
		data.PlacementId = placementId;
		// A building not built yet is described by its dictionary entry and "isBuilding" true,
		// instead of "buildingData".
		data.Set("building", building);
		data.Set("isBuilding", true);
		Open<BuildingPanel>(data);
	}

	/// <summary>An empty placement opens the building store; a built one its building.</summary>
	public static void OpenPlacementPanel(int cityId, int placementId, Data.BuildingData building = null, int tabIndex = -1, bool isAllianceCity = false)
	{
		// For a built placement, the city and placement come from the building itself, and
		// placementId and isAllianceCity are not used.
		if (building != null)
		{
			OpenBuildingPanel(building, tabIndex);
			return;
		}
		var data = CityData(cityId);
		data.PlacementId = placementId;
		data.IsAllianceCityPanel = isAllianceCity;
		Open<BuildingsStorePanel>(data);
	}

	private static void OpenBuildingByType(DictionaryInfo.BuildingType type, int tabIndex, int cityId = -1)
	{
		// A negative city id, the default -1, means the player's current city.
		if (cityId < 0) cityId = CoreBase.Game.User.CurrentCityId;
		var building = DataHelper.GetBuildingByType(type, cityId);
		if (building == null)
		{
			ShowImposibleAction();
			return;
		}
		OpenBuildingPanel(building, tabIndex);
	}

	public static void OpenResearches(int cityId)
	{
		// The academy opens on tab 1.
		OpenBuildingByType(DictionaryInfo.BuildingType.Academy, 1, cityId);
	}

	/// <summary>
	/// The academy on the research; a required level marks the level the caller waits for, and a
	/// closing panel leaves at once on Back instead of stepping back through its tabs.
	/// </summary>
	public static void OpenResearches(int cityId, ResearchType researchType, int requiredLevel = -1, bool isClose = false, bool highlight = false, int tabIndex = 1)
	{
		var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Academy, cityId);
		if (building == null)
		{
			ShowImposibleAction();
			return;
		}
		var data = CityData(cityId);
		data.PlacementId = building.PlacementId;
		data.Set("buildingData", building);
		// Unlike OpenBuildingPanel, the tab is always stored here, and it defaults to 1.
		data.Set("tabIndex", tabIndex);
		data.ResearchType = researchType;
		// The default of -1 means no required level, so the key is stored only for values of 1 or
		// more.
		if (requiredLevel > 0) data.Set("requiredLevel", requiredLevel);
		data.IsClose = isClose;
		Open<BuildingPanel>(data);
	}

	public static void OpenCraft()
	{
		OpenBuildingByType(DictionaryInfo.BuildingType.Forge, 2);
	}

	public static void OpenJewelry()
	{
		OpenBuildingByType(DictionaryInfo.BuildingType.Jewelry, 1);
	}

	public static void OpenJewelryCraft()
	{
		// This opens exactly what OpenJewelry opens: the jewelry building on tab 1.
		OpenBuildingByType(DictionaryInfo.BuildingType.Jewelry, 1);
	}

	public static void OpenMarchPanel()
	{
		OpenBuildingByType(DictionaryInfo.BuildingType.CommandCenter, 2);
	}

	public static void OpenPlayerProfile()
	{
		OpenBuildingByType(DictionaryInfo.BuildingType.Castle, 1);
	}

	public static void OpenHeroPanel(int tabIndex)
	{
		OpenBuildingByType(DictionaryInfo.BuildingType.PalaceWarrior, tabIndex);
	}

	public static void OpenHeroPanel(HeroSectionType section)
	{
		// The section's numeric value is used as the tab index, so HeroSectionType values must
		// match the tab order of that panel.
		OpenHeroPanel((int)section);
	}

	public static void OpenDeleteBuildingDialog(Data.BuildingData building)
	{
		// The building must not be null, because its CityId is read before anything else.
		var data = CityData(building.CityId);
		data.Set("buildingData", building);
		Open<DeleteBuildingDialog>(data);
	}

	public static void OpenBuildingIsInProcessDialog()
	{
		Instance.OpenPanel(IoCSetup.ResolveType<BuildingIsInProcessDialog>(), CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void OpenResearchIsInProcessDialog()
	{
		Instance.OpenPanel(IoCSetup.ResolveType<ResearchIsInProcessDialog>(), CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void OpenUnitDetails(int cityId, UnitId unitId, bool isMyUnit = true, bool isOnlyInfo = true, bool isDismissal = false, bool isTraining = false, int count = 0, int expectedCount = 0)
	{
		var data = CityData(cityId);
		data.Set("unitId", unitId);
		// The flags are stored as given. The count defaults to 0.
		data.Set("isMyUnit", isMyUnit);
		data.Set("isOnlyInfo", isOnlyInfo);
		data.Set("isDismissal", isDismissal);
		data.Set("count", count);
		Open<UnitPanel>(data);
	}

	public static void OpenFullScreenImagePanel(int cityId, UnitId unitId, int fraction)
	{
		var data = CityData(cityId);
		data.Set("unitId", unitId);
		data.Set("fraction", fraction);
		Open<FullScreenImagePanel>(data);
	}

	public static void OpenResourceBuyPanel(int cityId, DictionaryInfo.Obtains obtains, int count = 1, float costBonus = 1f)
	{
		var data = CityData(cityId);
		data.Set("obtains", obtains);
		data.Set("count", count);
		// The count, default 1, and the cost bonus, default 1, are stored as given.
		data.Set("costBonus", costBonus);
		Open<ResourcesShopPanel>(data);
	}

	/// <summary>The resources the healing or resurrection of these units lacks.</summary>
	public static void OpenResourceBuyPanel(int cityId, Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData> obtainsList)
	{
		var data = CityData(cityId);
		// The whole dictionary is stored under "obtainsList" in place of the single "obtains"
		// entry of the other overload.
		data.Set("obtainsList", obtainsList);
		Open<ResourcesShopPanel>(data);
	}
}
