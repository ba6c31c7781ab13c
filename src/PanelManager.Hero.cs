/*
 * Opens hero panels: experience and spell power items, characteristics, skills, hero sets,
 * renaming, skins, the inventory and armor details. Each method builds a PanelData, usually
 * CityData, and adds the keys the panel reads. The same panel serves two uses. Characteristics and
 * skills panels open with a "setId" for a hero set and without it for the hero, and set skills
 * also get "notEditable" true. Armor details take the item both as ArmorData and, for some panels,
 * as a key.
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

	public static void ShowHeroXpItems()
	{
		Open<HeroXpItemsPanel>(CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void ShowHeroSpellPowerItems()
	{
		Open<HeroSpellPowerItemsPanel>(CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void ShowHeroCharacteristics(int cityId)
	{
		Open<HeroCharacteristicsPanel>(CityData(cityId));
	}

	public static void ShowHeroSetCharacteristics(int cityId, int setId)
	{
		var data = CityData(cityId);
		// The presence of "setId" is what separates a set's characteristics from the hero's own
		// ones.
		data.Set("setId", setId);
		Open<HeroCharacteristicsPanel>(data);
	}

	public static void ShowHeroSkillsCategoryPanel(int cityId, int tabIndex)
	{
		var data = CityData(cityId);
		// The skills panel opens on the given tab, and the hero's skills stay editable here.
		data.Set("tabIndex", tabIndex);
		Open<HeroSkillsCategoryPanel>(data);
	}

	public static void ShowHeroSetSkillsCategoryPanel(int cityId, int setId)
	{
		var data = CityData(cityId);
		data.Set("setId", setId);
		// A set's skills are opened read-only.
		data.Set("notEditable", true);
		Open<HeroSkillsCategoryPanel>(data);
	}

	public static void ShowHeroSetsAddPointsPanel(int setId)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("setId", setId);
		Open<HeroSetsAddPointsPanel>(data);
	}

	public static void ShowHeroChangeName(int cityId)
	{
		Open<RenameHeroDialog>(CityData(cityId));
	}

	public static void ShowHeroChangeView(int cityId)
	{
		Open<ChangeSkinPanel>(CityData(cityId));
	}

	public static void ShowHeroInventory(int cityId, ProtectionType slotType, int slotIndex)
	{
		var data = CityData(cityId);
		data.Set("slotType", slotType);
		// The slot index is stored under "slotId".
		data.Set("slotId", slotIndex);
		Open<HeroInventoryPanel>(data);
	}

	public static void OpenStorehouseArmorPanel(Data.ArmorData armorData, DictionaryInfo.Armor armor)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		// The owned item goes in the ArmorData property, and its dictionary entry under "armor".
		data.ArmorData = armorData;
		data.Set("armor", armor);
		Open<ArmorDetailsPanel>(data);
	}

	public static void OpenEnemyArmorPanel(Data.ArmorData armorData, DictionaryInfo.Armor armor)
	{
		// Enemy armor starts from an empty PanelData, with no city set.
		var data = new PanelData();
		data.ArmorData = armorData;
		data.Set("armor", armor);
		Open<EnemyArmorDetailsPanel>(data);
	}

	public static void OpenCraftArmorPanel(DictionaryInfo.Armor armor, bool showProgress = false)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("armor", armor);
		data.Set("showProgress", showProgress);
		Open<CraftArmorPanel>(data);
	}

	public static void OpenHeroSetArmorPanel(Data.ArmorData armorData, DictionaryInfo.Armor armor, int setId, int slotId, bool isYellow, bool isRed)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.ArmorData = armorData;
		// The same item is stored both in the property and under the "armorData" key.
		data.Set("armorData", armorData);
		data.Set("armor", armor);
		data.Set("setId", setId);
		data.Set("slotId", slotId);
		data.Set("isYellow", isYellow);
		data.Set("isRed", isRed);
		Open<HeroSetArmorDetailsPanel>(data);
	}

	public static void ShowDisassembleDialog(Data.ArmorData armorData, string text, bool isEquiped)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("armorData", armorData);
		data.Set("mainText", text);
		// The text to show is passed in by the caller, along with whether the item is equipped.
		data.Set("isEquiped", isEquiped);
		Open<DisassembleItemDialog>(data);
	}
}
