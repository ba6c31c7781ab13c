/*
 * Opens the speedup panels for building, research, unit training, marches, the hospital, tasks and
 * crafting. Every path goes through OpenSpeedup, which writes the city and the queue key into the
 * PanelData last. Those two values therefore always come from the arguments, while any extra keys
 * a caller put in are kept. Tasks and crafts pass their own id as the queue key.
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

	private static void OpenSpeedup<T>(int cityId, string queueKey, PanelData data = null) where T : SpeedupPanel
	{
		// Without data, a new empty PanelData is used.
		data = data ?? new PanelData();
		data.CityId = cityId;
		data.QueueKey = queueKey;
		Open<T>(data);
	}

	public static void ShowBuildingSpeedup(int cityId, string queueKey, bool isDestroy = false)
	{
		var data = new PanelData();
		// isDestroy is always stored, with a default of false.
		data.Set("isDestroy", isDestroy);
		OpenSpeedup<BuildingSpeedupPanel>(cityId, queueKey, data);
	}

	public static void ShowResearchSpeedup(string queueKey)
	{
		OpenSpeedup<ResearchSpeedupPanel>(CoreBase.Game.User.CurrentCityId, queueKey);
	}

	public static void ShowUnitTrainingSpeedup(int cityId, string queueKey)
	{
		OpenSpeedup<UnitTrainingSpeedupPanel>(cityId, queueKey);
	}

	public static void ShowMarchSpeedup(int cityId, string queueKey)
	{
		OpenSpeedup<MarchSpeedupPanel>(cityId, queueKey);
	}

	public static void ShowHospitalSpeedup(int cityId, string queueKey, EmptyHandler changeVisibility = null)
	{
		var data = new PanelData();
		// The visibility callback is stored only when one is given.
		if (changeVisibility != null) data.Set("changeVisibility", changeVisibility);
		OpenSpeedup<HospitalSpeedupPanel>(cityId, queueKey, data);
	}

	public static void ShowTaskSpeedup(string taskId)
	{
		// The task id is used as the queue key, and the city is the current one.
		OpenSpeedup<TaskSpeedupPanel>(CoreBase.Game.User.CurrentCityId, taskId);
	}

	public static void ShowCraftSpeedup(string craftKey)
	{
		// This is CraftSpeedup for the player's current city.
		CraftSpeedup(CoreBase.Game.User.CurrentCityId, craftKey);
	}

	public static void CraftSpeedup(int cityId, string craftKey)
	{
		OpenSpeedup<CraftSpeedupPanel>(cityId, craftKey);
	}

	public static void JewelryCraftSpeedup(int cityId, string craftKey)
	{
		OpenSpeedup<JewleryCraftSpeedupPanel>(cityId, craftKey);
	}
}
