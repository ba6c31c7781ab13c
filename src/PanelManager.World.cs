/*
 * Static entry points that open world-map panels and dialogs, each by filling a PanelData and
 * passing it to Open<T>. Most start from CityData of the user's current city, so the panel also
 * carries that city. They then add the location, its point, or named keys such as "marchType" or
 * "kingdomId" that the opened panel reads back. The kingdom and monster den entry points use a
 * fresh PanelData, and the mining one passes the caller's data, which may be null, so none of
 * these three carries the city.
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

	public static void ShowWorldLocationDialog(Data.WorldLocationData location, Point point)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		// PanelData's setter reads the location's point: an empty place leaves it unset.
		if (location != null)
			data.WorldLocation = location;
		// The point is set even when location is null, so an empty map cell still gets its
		// coordinates.
		data.WorldLocationPoint = point;
		Open<WorldLocationDialog>(data);
	}

	public static void ShowWorldLocationEditBookmarkDialog(Data.WorldLocationData location, bool isEdit, Point point = null)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		if (location != null)
			data.WorldLocation = location;
		// An explicit point wins; otherwise the location's own point is used; with neither, the
		// point stays null.
		data.WorldLocationPoint = point ?? (location != null ? location.Point : null);
		data.Set("BookmarkEdit", isEdit);
		Open<WorldLocationEditBookmarkDialog>(data);
	}

	public static void ShowWorldSendUnitsPanel(Data.WorldLocationData location, MarchType marchType)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.WorldLocation = location;
		// Here the location is assigned even when null, and its point follows it, so both may end
		// up null.
		data.WorldLocationPoint = location != null ? location.Point : null;
		data.Set("marchType", marchType);
		Open<WorldSendUnitsPanel>(data);
	}

	public static void ShowWorldWonderDialog(Data.WorldLocationData location)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		// Unlike the other world dialogs, no point is set: the dialog gets only the location,
		// which may be null.
		data.WorldLocation = location;
		Open<WorldWonderLocationDialog>(data);
	}

	public static void ShowWorldWonderPanel(Data.WorldLocationData location, int kingdomId, bool showDignityTab = false)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		// Without a location the panel asks for the kingdom's wonder itself.
		if (location != null)
			data.WorldLocation = location;
		data.Set("kingdomId", kingdomId);
		data.Set("showDignityTab", showDignityTab);
		Open<WorldWonderPanel>(data);
	}

	public static void ShowKingdomLocationDialog(Data.KingdomData kingdom)
	{
		// A fresh PanelData rather than the city's, so the dialog gets only the kingdom.
		var data = new PanelData();
		data.Set("KingdomData", kingdom);
		Open<KingdomInfoDialog>(data);
	}

	public static void ShowGoToPositionDialog()
	{
		Open<GoToPositionDialog>();
	}

	public static void ShowDignitySelectPanel(Data.UserData user)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("selectedUser", user);
		Open<DignitySelectPanel>(data);
	}

	public static void OpenMiningInfoDialog(PanelData data = null)
	{
		Open<InfoDialog>(data);
	}

	public static void OpenMonsterDenInfoDialog(Data.LocationData location)
	{
		var data = new PanelData();
		data.Set("locationData", location);
		Open<InfoMonsterDenPanel>(data);
	}

	public static void OpenBookmarksPanel(bool editable = true, bool hideLocationBookmarks = false)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		// The key is the inverse of editable: a read-only list is the one opened for mail.
		data.Set("forMail", !editable);
		data.Set("hideLocationBookmarks", hideLocationBookmarks);
		Open<BookmarksPanel>(data);
	}

	/// <summary>The navigator is the second tab of the watchtower.</summary>
	public static void OpenNavigation()
	{
		OpenBuildingByType(DictionaryInfo.BuildingType.Watchtower, 1);
	}
}
