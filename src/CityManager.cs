/*
 * Applies server updates to a city's name, position, skin, resources and phantom data, then raises
 * change events. It also handles clicks on city cells and buildings and filters which buildings
 * fit a placement. Resource entries are gathered into one list, which a coroutine started by Init
 * advances every second between server updates. That list is cleared when the game stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Data;

using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;

using UnityEngine;

using Path = System.IO.Path;

public class CityManager : BaseManager
{
	/// <summary>
	/// Holds each resource entry added to a city by CityResourceChangedHandler, so the per-second
	/// tick can advance all of them.
	/// </summary>
	private readonly List<CityResourceData> _resources = new List<CityResourceData>();

	public event ParameterHandler<Int32> CityChanged;
	public event EmptyHandler ResourcesChanged;
	public event EmptyHandler CityPhantomChanged;

	public CityManager()
	{
		CoreBase.Server.City.CityNameChanged += CityNameChangedHandler;
		CoreBase.Server.City.CitySkinChanged += CitySkinChangedHandler;
		CoreBase.Server.City.CityPositionChanged += CityPositionChangedHandler;
		CoreBase.Server.City.CityResourceChanged += CityResourceChangedHandler;
		CoreBase.Server.City.CityPhantomChanged += CityPhantomChangedHandler;

		CoreBase.Game.GameStopped += GameStoppedHandler;
	}
	/// <summary>
	/// Starts the endless resource tick and should be called once.
	/// </summary>
	public void Init()
	{
		CoreBase.Game.StartCoroutine(ResourceUpdateCoroutine());
	}
	public void PlacementClicked(CellView cell)
	{
		// IsPanelOpening blocks further clicks during the 0.3 second animation and is reset in the
		// delayed callback.
		if (PanelManager.Instance.IsPanelOpening)
			return;

		PanelManager.Instance.IsPanelOpening = true;

		SoundManager.Instance.PlaySoundByName("click_base");

		cell.StartClickAnimation();

		Helper.Wait(0.3f, delegate
		{
			cell.StopClickAnimation();
			PanelManager.Instance.IsPanelOpening = false;

			// In building mode the click places the chosen building; otherwise it opens the
			// placement panel.
			if (Game.BuildingManager.IsBuildingMode)
			{
				PanelManager.OpenBuildingPanel(cell.CityId, cell.PlacementId, Game.BuildingManager.Building);
			}
			else
			{
				var isAllianceCityCell = cell.AllianceCityCell;
				PanelManager.OpenPlacementPanel(cell.CityId, cell.PlacementId, null, -1, isAllianceCityCell);
			}
		}, "cityManagerClick");
	}

	public void BuildingClicked(BuildingView buildingView)
	{
		if (PanelManager.Instance.IsPanelOpening || Game.BuildingManager.IsBuildingMode)
			return;

		PanelManager.Instance.IsPanelOpening = true;

		SoundManager.Instance.PlaySoundByName("click_base");

		buildingView.StartClickAnimation(0.3f);

		Helper.Wait(0.3f, delegate
		{
			buildingView.StopClickAnimation();
			SoundManager.Instance.PlaySoundByBuildingId(buildingView.Building.Building.Type);
			PanelManager.Instance.IsPanelOpening = false;
			PanelManager.OpenBuildingPanel(buildingView.Building);
		}, "cityManagerClick");
	}

	/// <summary>
	/// A building qualifies when its city type is Neutral or matches the city's, the placement's
	/// BuildingId is 0 or equal to it, its placement type is NotSet or matches, and it is not an
	/// already built singleton. An unknown placement yields an empty list.
	/// </summary>
	public List<Building> GetAvailableBuildings(Int32 cityId, Int32 placementId)
	{
		var result = new List<Building>(10);

		BuildingPlacement placement;
		if (!Game.Dictionary.BuildingsPlacement.TryGetValue(placementId, out placement))
			return result;

		var city = GetCity(cityId);

		foreach (var kvp in Game.Dictionary.Buildings)
		{
			var d = kvp.Value;

			if (d.CityType != CityType.Neutral && d.CityType != city.Type)
				continue;

			if (placement.BuildingId != 0 && d.Id != placement.BuildingId)
				continue;

			if (d.PlacementType != PlacementType.NotSet && d.PlacementType != placement.PlacementType)
				continue;

			if (d.Singleton && DataHelper.IsBuildingIdExists(kvp.Key))
				continue;

			result.Add(d);
		}

		return result;
	}

	/// <summary>
	/// A negative argument means use the frame time. For example, value 90, capacity 100 and gain
	/// 15 over one second give 105, clamped to 100. Values already above capacity keep their
	/// surplus. Negative gain stops at 0.
	/// </summary>
	public void UpdateResourceTime(Single seconds = -1)
	{
		var delta = seconds < 0 ? Time.deltaTime : seconds;

		for (int i = 0, len = _resources.Count; i < len; i++)
		{
			var res = _resources[i];

			if (res.Value > res.Capacity && res.Gain > 0)
				continue;

			res.Value = Math.Max(res.Value + delta * res.Gain, 0);

			if (res.Value > res.Capacity && res.Gain > 0)
				res.Value = res.Capacity;
		}
	}

	/// <summary>
	/// Relocation is refused while any march blocks it, any garrison exists or a defence march is
	/// present.
	/// </summary>
	public Boolean CheckCityMove(Int32 cityId)
	{
		var city = GetCity(cityId);

		if (DataHelper.CountMarchBlockedCityRelocation(cityId) > 0)
			return false;

		if (DataHelper.CountGarissons(cityId) > 0)
			return false;

		if (city.DefenceMarch.Count > 0)
			return false;

		return true; //ok
	}

	void CityNameChangedHandler(Int32 id, String name)
	{
		var city = Game.User.GetCity(id);
		city.Name = name;

		FireCityChange(id);
	}

	void CityPositionChangedHandler(Int32 id, Point p)
	{
		var city = Game.User.GetCity(id);
		city.Point = new Point(p);

		FireCityChange(id);
	}

	void CitySkinChangedHandler(Int32 id, Int32 skinId)
	{
		var city = Game.User.GetCity(id);
		city.SkinId = skinId;

		FireCityChange(id);
	}

	void CityResourceChangedHandler(CityResourceEventData v)
	{
		var city = Game.User.GetCity(v.CityId);

		foreach (var kvp in v.Resources)
		{
			if (city.Resources.ContainsKey(kvp.Key))
				city.Resources[kvp.Key].Update(kvp.Value);
			else
			{
				_resources.Add(kvp.Value);
				city.Resources[kvp.Key] = kvp.Value;
			}
		}

		FireResourcesChanged();
		FireCityChange(v.CityId);
	}

	void CityPhantomChangedHandler(CityPhantomData cityPhantomData)
	{
		// The data is stored on the current city.
		Game.User.CurrentCity.CityPhantom = cityPhantomData;
		if (CityPhantomChanged != null)
		{
			CityPhantomChanged();
		}
	}

	void FireCityChange(Int32 id)
	{
		if (CityChanged != null)
			CityChanged(id);
	}

	void GameStoppedHandler()
	{
		_resources.Clear();
	}

	IEnumerator ResourceUpdateCoroutine()
	{
		yield return null;

		while (true)
		{
			if (User == null || User.Cities == null || _resources.Count == 0)
			{
				yield return new WaitForSeconds(1);
				continue;
			}

			// Each pass waits one second, then advances resources by exactly one second, whatever
			// the frame time was.
			yield return new WaitForSeconds(1);

			UpdateResourceTime(1);
			FireResourcesChanged();
		}
	}

	private void FireResourcesChanged()
	{
		if (ResourcesChanged != null)
			ResourcesChanged();
	}
}
