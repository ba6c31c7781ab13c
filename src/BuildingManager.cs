/*
 * Keeps the user's city buildings, build queue and demolition queue in step with server events,
 * and runs the client's building placement mode. Each server handler applies one batch to the city
 * identified in it, collects the touched keys and re-raises them through its own event.
 * StartBuildingMode records the chosen building, shows placement cells and subscribes to
 * panel-open and view-switch events. Either of those ends the mode through StopBuildingMode, which
 * removes the subscriptions again. On game start, a mode still active is restarted for the
 * remembered building.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Data;

using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;

using tObject = System.Object;

public class BuildingManager : BaseManager
{
	/// <summary>
	/// Subscribes at construction, so CoreBase.Server and CoreBase.Game must already exist.
	/// </summary>
	public BuildingManager()
	{
		CoreBase.Server.Building.Changed += ChangedHandler;
		CoreBase.Server.Building.QueueChanged += QueueChangeHandler;
		CoreBase.Server.Building.DestroyChanged += DestroyChangedHandler;

		CoreBase.Game.GameStarted += GameStartedHandler;
	}

	/// <summary>
	/// Each of the three change events passes the update type, the city id and the keys in the
	/// server batch, including keys for which no local entry was found.
	/// </summary>
	public event Parameter3Handler<UpdateTypes, Int32, List<String>> Changed;
	public event Parameter3Handler<UpdateTypes, Int32, List<String>> QueueChanged;
	public event Parameter3Handler<UpdateTypes, Int32, List<String>> DestroyChanged;
	public event ParameterHandler<Boolean> BuildingModeChanged;

	public Boolean IsBuildingMode { get; private set; }

	public Boolean IsBuildingAdvisorMode { get; private set; }

	public Boolean ShowCellsAnimationMode
	{
		get { return IsBuildingMode || IsBuildingAdvisorMode; }
	}

	/// <summary>
	/// StopBuildingMode leaves this set, and GameStartedHandler reads it to restore the mode.
	/// </summary>
	public Building Building { get; private set; }

	/// <summary>
	/// Closes all panels, then returns false for an unknown id before any state changes. In normal
	/// mode the result comes from ShowPlacement. In advisor mode a random placement of the
	/// building's placement type is shown through the tutorial path.
	/// </summary>
	public Boolean StartBuildingMode(Int32 buildingId, Boolean advisorMode = false)
	{
		PanelManager.CloseAll();

		if (!Game.Dictionary.Buildings.ContainsKey(buildingId))
		{
			CoreBase.LogError("Failed to find building in dictionary: {0}", buildingId);

			return false;
		}

		var building = Game.Dictionary.Buildings[buildingId];

		CityView_v2.Instance.ShowZoneCells(building, true);

		if (advisorMode)
		{
			IsBuildingMode = false;
			IsBuildingAdvisorMode = true;
		}
		else
		{
			IsBuildingMode = true;
			IsBuildingAdvisorMode = false;
		}

		Building = building;

		Boolean result;
		if (!advisorMode)
			result = CityView_v2.Instance.ShowPlacement(building);
		else
		{
			var placementIdForAdvisor = CityView_v2.Instance.GetRandomPlacementIdOfType(building.PlacementType, buildingId);
			result =  CityView_v2.Instance.TutorialShowPlacement(placementIdForAdvisor, null);
		}

		PanelManager.Instance.PanelOpened += PanelOpenedHandler;
		ViewSwitcher.Instance.Changed += ViewChangedHandler;

		if (BuildingModeChanged != null)
			BuildingModeChanged(true);

		return result;
	}

	public void StopBuildingMode()
	{
		// Returning early when no mode is active stops BuildingModeChanged(false) from firing
		// twice.
		if (!IsBuildingMode && !IsBuildingAdvisorMode)
			return;

		IsBuildingMode = false;
		IsBuildingAdvisorMode = false;

		ViewSwitcher.Instance.Changed -= ViewChangedHandler;
		PanelManager.Instance.PanelOpened -= PanelOpenedHandler;
		// Passing null hides the zone cells shown at start.
		CityView_v2.Instance.ShowZoneCells(null, true);

		if (BuildingModeChanged != null)
			BuildingModeChanged(false);
	}

	/// <summary>
	/// Opens the in-progress dialog and returns false when the city is too busy. With the
	/// GoldenHammer boost active, one job may run: one build and no demolition passes, but two
	/// builds, two demolitions or one of each are refused. Without that boost, including when the
	/// user could buy it but has none, any queued build or demolition is refused.
	/// </summary>
	public Boolean CheckBuildingTask(Int32 cityId)
	{
		var city = User.GetCity(cityId);
		var canBuyItemOrHaveActiveBoost = DataHelper.UserCanBuyItemOrHaveActiveBoost(BoostType.GoldenHammer);

		if (canBuyItemOrHaveActiveBoost)
		{
			BoostData boostData;
			var hasBoost = CoreBase.Game.User.Boosts.TryGetValue(BoostType.GoldenHammer, out boostData);

			if (hasBoost)
			{
				if (city.BuildingsQueue.Count > 1 || city.DestroyQueue.Count > 1 || (city.BuildingsQueue.Count > 0 && city.DestroyQueue.Count > 0))
				{
					PanelManager.OpenBuildingIsInProcessDialog();
					return false;
				}
			}
			else if (city.BuildingsQueue.Count != 0 || city.DestroyQueue.Count != 0)
			{
				PanelManager.OpenBuildingIsInProcessDialog();
				return false;
			}
		}
		else if (city.BuildingsQueue.Count != 0 || city.DestroyQueue.Count != 0)
		{
			PanelManager.OpenBuildingIsInProcessDialog();
			return false;
		}

		return true;
	}

	void ChangedHandler(UpdateTypes type, BuildingEventData buildings)
	{
		// Foreground loading is paused for four seconds after each building change, then switched
		// back on by the named wait.
		CoreBase.Instance.AllowForegroundLoad = false;
		Helper.Wait(4f, () => CoreBase.Instance.AllowForegroundLoad = true, "BuildingManager.AllowForegroundLoad");

		var city = GetCity(buildings.CityId);
		var buildingKeys = new List<String>();

		foreach (var building in buildings.List)
		{
			switch (type)
			{
				case UpdateTypes.Add:
					city.Buildings[building.Key] = building;
					break;

				case UpdateTypes.Update:
					{
						// Updates are looked up through DataHelper by key rather than through
						// city.Buildings, and an unknown key is skipped.
						var buildingData = DataHelper.GetBuildingData(building.Key);
						if (buildingData != null)
						{
							buildingData.Update(building);
						}
						break;
					}

				case UpdateTypes.Remove:
					city.Buildings.Remove(building.Key);
					break;
			}

			buildingKeys.Add(building.Key);
		}

		if (Changed != null)
			Changed(type, buildings.CityId, buildingKeys);

		// Pins for hospitals, training and the academy are refreshed after every change when their
		// managers are present.
		if (Game.UnitsManager != null)
		{
			Game.UnitsManager.UpdateHospitalsPinn();
			Game.UnitsManager.UpdateTrainPinn();
		}

		if (Game.ResearchManager != null)
			Game.ResearchManager.UpdateAcademyPinn();
	}

	void QueueChangeHandler(UpdateTypes type, BuildingEventData buildings)
	{
		var keys = new List<String>();
		var city = GetCity(buildings.CityId);

		foreach (var building in buildings.List)
		{
			switch (type)
			{
				// Add overwrites any entry with the same queue key and starts its timer. Update
				// and Remove ignore keys that are not queued.
				case UpdateTypes.Add:
					AddTimer(building);
					city.BuildingsQueue[building.QueueKey] = building;
					break;

				case UpdateTypes.Update:
					if (city.BuildingsQueue.ContainsKey(building.QueueKey))
						city.BuildingsQueue[building.QueueKey].Update(building);
					break;

				case UpdateTypes.Remove:
					if (city.BuildingsQueue.ContainsKey(building.QueueKey))
					{
						RemoveTimer(city.BuildingsQueue[building.QueueKey]);
						city.BuildingsQueue.Remove(building.QueueKey);
					}
					break;
			}

			keys.Add(building.QueueKey);
		}

		if (QueueChanged != null)
			QueueChanged(type, buildings.CityId, keys);

		if (Game.UnitsManager != null)
			Game.UnitsManager.UpdateHospitalsPinn();

		if (Game.ResearchManager != null)
			Game.ResearchManager.UpdateAcademyPinn();
	}

	void DestroyChangedHandler(UpdateTypes type, BuildingEventData buildings)
	{
		var keys = new List<String>();
		var city = GetCity(buildings.CityId);

		foreach (var building in buildings.List)
		{
			switch (type)
			{
				// Follows the same flow as the build queue, keyed by DestroyKey, and refreshes no
				// pins.
				case UpdateTypes.Add:
					AddTimer(building);
					city.DestroyQueue[building.DestroyKey] = building;
					break;

				case UpdateTypes.Update:
					if (city.DestroyQueue.ContainsKey(building.DestroyKey))
						city.DestroyQueue[building.DestroyKey].Update(building);
					break;

				case UpdateTypes.Remove:
					if (city.DestroyQueue.ContainsKey(building.DestroyKey))
					{
						RemoveTimer(city.DestroyQueue[building.DestroyKey]);
						city.DestroyQueue.Remove(building.DestroyKey);
					}
					break;
			}

			keys.Add(building.DestroyKey);
		}

		if (DestroyChanged != null)
			DestroyChanged(type, buildings.CityId, keys);
	}

	void PanelOpenedHandler(DynamicControl v)
	{
		StopBuildingMode();
	}

	void ViewChangedHandler()
	{
		StopBuildingMode();
	}

	void GameStartedHandler()
	{
		// Restarts normal mode only if building mode was still on.
		if (!IsBuildingMode || Building == null)
			return;

		StartBuildingMode(Building.Id, false);
	}
}
