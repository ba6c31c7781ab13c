/*
 * Keeps the client's cache of kingdom map data in step with the server and tells views what
 * changed. The map is cut into sectors of 4 by 8 locations. Views call
 * RequestKingdomSectorsFromCache, which answers at once from User.WorldLocations and the alliance
 * wall points, and queues sectors not asked for in the last 30 seconds. UpdateCoroutine, started
 * by StartCoroutine, sends that queue each second and expires old request times. Server handlers
 * for sectors, single locations, kingdom lists and alliance walls rewrite the cache and raise the
 * matching events. A demo location can be laid over one point, with its real data kept aside and
 * restored by RemoveDemoLocation.
 */
using System.Collections;
using System.Collections.Generic;
using Data;
using Braredex.Vikings;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class KingdomManager : BaseManager
{
	private const int LOCATION_KEEP_TIME = 30;

	/// <summary>
	/// Locations per sector (block) along X and Y, as the sector handlers below walk them.
	/// </summary>
	public const int X_COUNT_LOCATIONS = 4;

	/// <summary>
	/// A sector at X 2, Y 3 covers locations X 8 to 11 and Y 24 to 31, which is 32 points.
	/// </summary>
	public const int Y_COUNT_LOCATIONS = 8;

	/// <summary>
	/// Sectors per kingdom side: 512 / 4 along X and 1024 / 8 along Y (KingdomHelper's 128 by 128
	/// background).
	/// </summary>
	public const int CountLocations = 128;

	/// <summary>
	/// Kingdom id 0 in a point means the current city's kingdom.
	/// </summary>
	public const int LocalKindomId = 0;

	/// <summary>
	/// Kingdom id of no kingdom yet, KingdomView_v2.CurrentKingdomId's start value.
	/// </summary>
	public const int InvalidatedKindomId = -1;

	/// <summary>
	/// Point of the shown demo location, or null when there is none. While it is set, server data
	/// for this point goes to _demoOriginalLocation instead of the cache.
	/// </summary>
	public static Point DemoLocationPoint;

	public static LocationData DemoLocationData;

	/// <summary>
	/// Real server data for the demo point, written back to the cache when the demo is removed.
	/// Null means the point is empty.
	/// </summary>
	private LocationData _demoOriginalLocation;

	/// <summary>
	/// Fixed point of the world wonder, used to request that one location in any kingdom.
	/// </summary>
	private readonly Point _wonderLocationPoint = new Point(256, 512, 0);

	/// <summary>
	/// Maps each sector to the Time.time after which it may be requested again. UpdateCoroutine
	/// drops entries once that time has passed.
	/// </summary>
	private readonly Dictionary<Point, float> _lastRequestedSectors = new Dictionary<Point, float>();

	/// <summary>
	/// Sectors waiting to be sent on the next UpdateCoroutine tick. A set, so a sector asked for
	/// twice is sent once.
	/// </summary>
	private readonly HashSet<Point> _sectorsToRequest = new HashSet<Point>();

	private readonly HashSet<Point> _existingLocations = new HashSet<Point>();

	/// <summary>
	/// This set and the ones around it are scratch sets reused on every handler call. The sets
	/// passed to SectorReceived and AllianceCityWallLocationsReceived are these same instances and
	/// are cleared on the next update, so listeners should copy what they keep.
	/// </summary>
	private readonly HashSet<Point> _emptyPoints = new HashSet<Point>();

	private readonly HashSet<Point> _walls = new HashSet<Point>();

	/// <summary>
	/// Both kingdom maps are cleared and rebuilt together in KingdomListHandler.
	/// </summary>
	public Dictionary<Point, KingdomData> KingdomsByPoint = new Dictionary<Point, KingdomData>();

	public Dictionary<int, KingdomData> KingdomsById = new Dictionary<int, KingdomData>();

	/// <summary>
	/// Set to false whenever a kingdom list arrives; nothing in this class sets it to true.
	/// </summary>
	public bool IsKingdomListExpired { get; set; }

	public event EmptyHandler KingdomsChanged;

	public event ParameterHandler<LocationData> LocationReceived;

	public event ParameterHandler<LocationData> WonderLocationReceived;

	public event ParameterHandler<Dictionary<Point, LocationData>> LocationsReceived;

	public event Parameter2Handler<WorldSectorData, HashSet<Point>> SectorReceived;

	public event ParameterHandler<AllianceCityWallSectorData> AllianceCityWallSectorReceived;

	public event ParameterHandler<IEnumerable<Point>> AllianceCityWallLocationsReceived;

	public event Parameter3Handler<Point, float, int> MonsterAttacked;

	public KingdomManager()
	{
		CoreBase.Server.Kingdom.KingdomListEvent += KingdomListHandler;
		CoreBase.Server.Kingdom.SectorUpdateEvent += SectorUpdateHandler;
		CoreBase.Server.Kingdom.LocationUpdateEvent += LocationUpdateHandler;
		CoreBase.Server.Kingdom.KingdomLocationsUpdateEvent += KingdomLocationUpdateHandler;
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceUpdateHandler;
		CoreBase.Server.Kingdom.AllianceCityWallSectorUpdateEvent += AllianceCityWallSectorUpdateHandler;
		CoreBase.Server.Kingdom.AllianceCityWallLocationsUpdateEvent += AllianceCityWallLocationsUpdateHandler;
	}

	/// <summary>
	/// Only relays to MonsterAttacked listeners; nothing is sent to the server here.
	/// </summary>
	public void AttackMonster(Point location, float angle, int id)
	{
		if (this.MonsterAttacked != null)
		{
			this.MonsterAttacked(location, angle, id);
		}
	}

	/// <summary>
	/// Drops cached locations and request timing, so the next cache request queues every sector
	/// again. Kingdoms and alliance wall data are kept.
	/// </summary>
	public void ClearCache()
	{
		if (BaseManager.User != null && BaseManager.User.WorldLocations != null)
		{
			BaseManager.User.WorldLocations.Clear();
		}
		_lastRequestedSectors.Clear();
		_sectorsToRequest.Clear();
	}

	private IEnumerator UpdateCoroutine()
	{
		List<Point> remove = new List<Point>();
		while (true)
		{
			yield return new WaitForSeconds(1f);
			// While the server or its kingdom API is missing, the queue is kept and sent once they
			// appear.
			if (CoreBase.Server == null || CoreBase.Server.Kingdom == null)
			{
				continue;
			}
			// Expired sectors are collected first and removed after the loop, because a Dictionary
			// cannot be changed while it is being enumerated.
			foreach (KeyValuePair<Point, float> kvp in _lastRequestedSectors)
			{
				if (kvp.Value > Time.time)
				{
					continue;
				}
				remove.Add(kvp.Key);
			}
			for (int i = 0; i < remove.Count; i++)
			{
				_lastRequestedSectors.Remove(remove[i]);
			}
			remove.Clear();
			if (_sectorsToRequest.Count > 0)
			{
				// A copy of the set is sent, so clearing the queue does not affect the list handed
				// to the server.
				CoreBase.Server.Kingdom.RequestSectors(new List<Point>(_sectorsToRequest));
				_sectorsToRequest.Clear();
			}
		}
	}

	/// <summary>
	/// Sends at once, bypassing the queue. Each sector leaves the queue and gets a fresh 30 second
	/// window, so a request at Time.time 100 blocks cache-driven requests for that sector until at
	/// least 130.
	/// </summary>
	public void RequestKingdomSectorsFromServer(List<Point> data)
	{
		for (int i = 0; i < data.Count; i++)
		{
			Point point = data[i];
			_sectorsToRequest.Remove(point);
			_lastRequestedSectors[point] = Time.time + 30f;
		}
		if (data.Count > 0)
		{
			CoreBase.Server.Kingdom.RequestSectors(data);
		}
	}

	private void LocationUpdateHandler(LocationData l)
	{
		Point point = l.Point;
		// An update for the demo point is set aside so the demo stays visible, and no event is
		// raised for it.
		if (DemoLocationPoint == point)
		{
			_demoOriginalLocation = l;
			return;
		}
		// Type None marks an empty location, so its cache entry is dropped, but listeners still
		// get the update.
		if (l.Type == LocationType.None)
		{
			CoreBase.Game.User.WorldLocations.Remove(point);
		}
		else
		{
			CoreBase.Game.User.WorldLocations[point] = new WorldLocationData(point, l, Time.time);
		}
		if (this.LocationReceived != null)
		{
			this.LocationReceived(l);
		}
	}

	/// <summary>
	/// Rebuilds _walls as the set of points whose wall drawing may have changed, then hands it to
	/// AllianceCityWallLocationsReceived.
	/// </summary>
	private void AllianceCityWallLocationsUpdateHandler(AllianceCityWallLocationsData data)
	{
		_walls.Clear();
		foreach (AllianceCityWallInfo value2 in data.Walls.Values)
		{
			// A wall that is new or differs from the stored one replaces it. That alliance is then
			// stripped from every point's map and its current wall points are written back, so
			// points the wall no longer covers lose that alliance.
			if (!CoreBase.Game.User.AllianceCityWalls.ContainsKey(value2.AllianceId) || !CoreBase.Game.User.AllianceCityWalls[value2.AllianceId].Equals(value2))
			{
				CoreBase.Game.User.AllianceCityWalls[value2.AllianceId] = value2;
				foreach (Dictionary<int, WallFlags> value3 in CoreBase.Game.User.AllianceCityWallPoints.Values)
				{
					value3.Remove(value2.AllianceId);
				}
				foreach (KeyValuePair<Point, WallFlags> wall in CoreBase.Game.User.AllianceCityWalls[value2.AllianceId].GetWalls())
				{
					if (!CoreBase.Game.User.AllianceCityWallPoints.ContainsKey(wall.Key))
					{
						CoreBase.Game.User.AllianceCityWallPoints[wall.Key] = new Dictionary<int, WallFlags>();
					}
					CoreBase.Game.User.AllianceCityWallPoints[wall.Key][value2.AllianceId] = wall.Value;
					if (!_walls.Contains(wall.Key))
					{
						_walls.Add(wall.Key);
					}
				}
				continue;
			}
			// An unchanged wall only adds its points to _walls.
			foreach (KeyValuePair<Point, WallFlags> wall2 in CoreBase.Game.User.AllianceCityWalls[value2.AllianceId].GetWalls())
			{
				if (!_walls.Contains(wall2.Key))
				{
					_walls.Add(wall2.Key);
				}
			}
		}
		// For a removed wall, each of its points that is still tracked loses that alliance. Points
		// with no alliance left are deleted, and all of these points go into _walls so views clear
		// them.
		if (data.RemovedWall != null && CoreBase.Game.User.AllianceCityWalls.ContainsKey(data.RemovedWall.AllianceId))
		{
			AllianceCityWallInfo allianceCityWallInfo = CoreBase.Game.User.AllianceCityWalls[data.RemovedWall.AllianceId];
			foreach (KeyValuePair<Point, WallFlags> wall3 in allianceCityWallInfo.GetWalls())
			{
				if (CoreBase.Game.User.AllianceCityWallPoints.ContainsKey(wall3.Key))
				{
					CoreBase.Game.User.AllianceCityWallPoints[wall3.Key].Remove(allianceCityWallInfo.AllianceId);
					if (CoreBase.Game.User.AllianceCityWallPoints[wall3.Key].Count == 0)
					{
						CoreBase.Game.User.AllianceCityWallPoints.Remove(wall3.Key);
					}
					if (!_walls.Contains(wall3.Key))
					{
						_walls.Add(wall3.Key);
					}
				}
			}
			CoreBase.Game.User.AllianceCityWalls.Remove(data.RemovedWall.AllianceId);
		}
		if (this.AllianceCityWallLocationsReceived != null)
		{
			this.AllianceCityWallLocationsReceived(_walls);
		}
	}

	private void SectorUpdateHandler(WorldSectorData v)
	{
		// Every location in the reply overwrites its cache entry with the current time. Each of
		// the sector's 32 points missing from the reply is then treated as empty. For example,
		// sector X 1, Y 2 in kingdom 5 covers X 4 to 7 and Y 16 to 23.
		_existingLocations.Clear();
		_emptyPoints.Clear();
		for (int i = 0; i < v.Locations.Count; i++)
		{
			LocationData locationData = v.Locations[i];
			Point point = locationData.Point;
			if (DemoLocationPoint == point)
			{
				// The demo point keeps its demo cache entry. Its real data is saved aside and
				// counted as present, so it is not reported as empty.
				_demoOriginalLocation = locationData;
				_existingLocations.Add(point);
			}
			else
			{
				CoreBase.Game.User.WorldLocations[point] = new WorldLocationData(point, locationData, Time.time);
				_existingLocations.Add(point);
			}
		}
		for (int j = v.X * 4; j < v.X * 4 + 4; j++)
		{
			for (int k = v.Y * 8; k < v.Y * 8 + 8; k++)
			{
				Point point2 = new Point(j, k, v.KingdomId);
				if (!_existingLocations.Contains(point2))
				{
					if (point2 == DemoLocationPoint)
					{
						// A demo point missing from the reply means its real location is empty, so
						// removing the demo later shows an empty location. The point is not listed
						// in _emptyPoints.
						_demoOriginalLocation = null;
						continue;
					}
					CoreBase.Game.User.WorldLocations.Remove(point2);
					_emptyPoints.Add(point2);
				}
			}
		}
		if (this.SectorReceived != null)
		{
			this.SectorReceived(v, _emptyPoints);
		}
	}

	private void AllianceCityWallSectorUpdateHandler(AllianceCityWallSectorData v)
	{
		// Wall points for all 32 points of the sector are cleared before the reply is applied, so
		// walls that left the sector disappear.
		for (int i = v.X * 4; i < v.X * 4 + 4; i++)
		{
			for (int j = v.Y * 8; j < v.Y * 8 + 8; j++)
			{
				Point pt = new Point(i, j, v.KingdomId);
				CoreBase.Game.User.AllianceCityWallPoints.Remove(pt);
			}
		}
		foreach (AllianceCityWallInfo value in v.Walls.Values)
		{
			// The stored wall is replaced only when it is new or different. Its points are merged
			// from the stored object either way.
			if (!CoreBase.Game.User.AllianceCityWalls.ContainsKey(value.AllianceId) || !CoreBase.Game.User.AllianceCityWalls[value.AllianceId].Equals(value))
			{
				CoreBase.Game.User.AllianceCityWalls[value.AllianceId] = value;
			}
			Dictionary<Point, WallFlags> walls = CoreBase.Game.User.AllianceCityWalls[value.AllianceId].GetWalls();
			foreach (KeyValuePair<Point, WallFlags> item in walls)
			{
				if (!CoreBase.Game.User.AllianceCityWallPoints.ContainsKey(item.Key))
				{
					CoreBase.Game.User.AllianceCityWallPoints.Add(item.Key, new Dictionary<int, WallFlags>());
				}
				CoreBase.Game.User.AllianceCityWallPoints[item.Key][value.AllianceId] = item.Value;
			}
		}
		if (this.AllianceCityWallSectorReceived != null)
		{
			this.AllianceCityWallSectorReceived(v);
		}
	}

	private void KingdomListHandler(KingdomListData list)
	{
		KingdomsByPoint.Clear();
		KingdomsById.Clear();
		for (int i = 0; i < list.Kingdoms.Count; i++)
		{
			KingdomData kingdomData = list.Kingdoms[i];
			// A kingdom at an already used point is logged and skipped, so the first one at each
			// point wins in both maps. A repeated id at a different point makes KingdomsById.Add
			// throw.
			if (KingdomsByPoint.ContainsKey(kingdomData.Point))
			{
				CoreBase.LogWarning("Kingdom {0} spawned at position of other kingdom {1}: {2}", kingdomData.KingdomId, KingdomsByPoint[kingdomData.Point].KingdomId, kingdomData.Point);
				continue;
			}
			KingdomsById.Add(kingdomData.KingdomId, kingdomData);
			KingdomsByPoint.Add(kingdomData.Point, kingdomData);
		}
		IsKingdomListExpired = false;
		if (this.KingdomsChanged != null)
		{
			this.KingdomsChanged();
		}
	}

	/// <summary>
	/// Each call starts another UpdateCoroutine loop, which never ends on its own.
	/// </summary>
	public void StartCoroutine()
	{
		CoreBase.Game.StartCoroutine(UpdateCoroutine());
	}

	public void LocationClicked(Point pt)
	{
		// A world wonder gets its own dialog and no sound. Anything else, including a point with
		// no cached data (null), opens the location dialog and plays the location sound.
		WorldLocationData locationData = DataHelper.GetLocationData(pt);
		if (locationData != null && locationData.Data != null && locationData.Data.Type == LocationType.WorldWonder)
		{
			PanelManager.ShowWorldWonderDialog(locationData);
			return;
		}
		PanelManager.ShowWorldLocationDialog(locationData, pt);
		SoundManager.Instance.PlaySoundByLocationType(locationData);
	}

	public void RequestDemoLocation()
	{
		DemoLocationPoint = CoreBase.Game.StudyLocationPoint;
		// Z 0 (LocalKindomId) is replaced by the current city's kingdom, so the demo point matches
		// cache keys that carry real kingdom ids.
		if (DemoLocationPoint.Z == 0)
		{
			DemoLocationPoint.Z = CoreBase.Game.User.CurrentCity.KingdomId;
		}
		WorldLocationData value;
		// Keeps the cached real data for restoring later. If the point has no cache entry,
		// _demoOriginalLocation is left as it was.
		if (CoreBase.Game.User.WorldLocations.TryGetValue(DemoLocationPoint, out value))
		{
			_demoOriginalLocation = value.Data;
		}
		DemoLocationData = LocationData.GetDemo(DemoLocationPoint);
		CoreBase.Game.User.WorldLocations[DemoLocationPoint] = new WorldLocationData(DemoLocationPoint, DemoLocationData, Time.time + 30f);
		if (this.LocationReceived != null)
		{
			this.LocationReceived(DemoLocationData);
		}
	}

	public void RemoveDemoLocation()
	{
		// Does nothing when no demo is shown.
		if (!(DemoLocationPoint == null))
		{
			CoreBase.Game.User.WorldLocations.Remove(DemoLocationPoint);
			// The point is copied to a local before the static is cleared, because the restore
			// below still needs it.
			Point demoLocationPoint = DemoLocationPoint;
			DemoLocationData = null;
			DemoLocationPoint = null;
			// Listeners get either the restored real location or an empty one, so the demo
			// disappears from the view in both cases.
			if (_demoOriginalLocation != null)
			{
				CoreBase.Game.User.WorldLocations[demoLocationPoint] = new WorldLocationData(demoLocationPoint, _demoOriginalLocation, Time.time + 30f);
				if (this.LocationReceived != null)
				{
					this.LocationReceived(_demoOriginalLocation);
				}
			}
			else if (this.LocationReceived != null)
			{
				this.LocationReceived(LocationData.GetEmpty(demoLocationPoint));
			}
			_demoOriginalLocation = null;
		}
	}

	public void SubscribeSectors(List<Point> sectors)
	{
		CoreBase.Server.Kingdom.AddWatch(sectors);
	}

	public void UnSubscribeSectors()
	{
		CoreBase.Server.Kingdom.AddWatch(new List<Point>());
	}

	public bool IsMyResourceLocation(WorldLocationData location, int myCityId)
	{
		// True when a march toward the given city exists from this location's point. location.Data
		// must not be null.
		return DataHelper.GetMarchByPoint(location.Data.Point, myCityId, MarchDirection.ToCity) != null;
	}

	public void NavigateToLocation(Point pt, bool showWarning = true, Vector2 offset = default(Vector2))
	{
		// With the warning, the jump happens only on Yes, and No goes back. The offset reaches
		// ShowLocation unchanged in both paths.
		if (showWarning)
		{
			PanelManager.OpenAlertDialog(new PanelManager.AlertDialogData
			{
				Caption = Language.Message.Attention,
				Text = string.Format(Language.Message.YouSureYouWantToGoToTheseCoordinates, pt.X, pt.Y),
				YesAction = delegate
				{
					PanelManager.CloseAll();
					KingdomView_v2.ShowLocation(pt, offset);
				},
				YesText = Language.Common.Yes,
				NoAction = PanelManager.Back,
				NoText = Language.Common.Noo,
				Point = pt
			});
		}
		else
		{
			PanelManager.CloseAll();
			KingdomView_v2.ShowLocation(pt, offset);
		}
	}

	public void RequestKingdomSectorsFromCache(List<Point> data)
	{
		// Returns without answering or queuing anything when there is no game or user yet.
		if (CoreBase.Game == null || CoreBase.Game.User == null)
		{
			return;
		}
		Dictionary<Point, LocationData> dictionary = new Dictionary<Point, LocationData>();
		List<Point> list = new List<Point>();
		for (int i = 0; i < data.Count; i++)
		{
			Point point = data[i];
			// One Point is reused as the lookup key across the sector's 4 by 8 cells. Wall points
			// are copied with new Point(key) because the key keeps changing, while locations use
			// their own stored point.
			Point key = new Point(0, 0, point.Z);
			for (int j = 0; j < 8; j++)
			{
				key.Y = point.Y * 8 + j;
				for (int k = 0; k < 4; k++)
				{
					key.X = point.X * 4 + k;
					WorldLocationData value;
					if (CoreBase.Game.User.WorldLocations.TryGetValue(key, out value) && value != null)
					{
						dictionary.Add(value.Point, value.Data);
					}
					Dictionary<int, WallFlags> value2;
					if (CoreBase.Game.User.AllianceCityWallPoints.TryGetValue(key, out value2) && value2 != null)
					{
						list.Add(new Point(key));
					}
				}
			}
			// A sector is queued only if it was not asked for in the last 30 seconds, though
			// cached data is returned every time. One asked for at Time.time 10 and again at 25 is
			// queued once. From the first tick at or after 40 it can be queued again.
			if (!_lastRequestedSectors.ContainsKey(point))
			{
				_lastRequestedSectors[point] = Time.time + 30f;
				_sectorsToRequest.Add(point);
			}
		}
		// Events fire only with non-empty results, so an uncached area raises nothing until the
		// server's sector reply arrives.
		if (this.LocationsReceived != null && dictionary.Count > 0)
		{
			this.LocationsReceived(dictionary);
		}
		if (this.AllianceCityWallLocationsReceived != null && list.Count > 0)
		{
			this.AllianceCityWallLocationsReceived(list);
		}
	}

	private void AllianceUpdateHandler(UpdateTypes type)
	{
		// Update changes are ignored. On Remove, every cached location whose user has an alliance,
		// and every wall point, is resent. For other types, only those belonging to the user's
		// current alliance are resent.
		if (type == UpdateTypes.Update)
		{
			return;
		}
		if (this.LocationsReceived != null)
		{
			Dictionary<Point, LocationData> dictionary = new Dictionary<Point, LocationData>();
			foreach (KeyValuePair<Point, WorldLocationData> worldLocation in CoreBase.Game.User.WorldLocations)
			{
				UserData user = worldLocation.Value.Data.User;
				if (user == null)
				{
					continue;
				}
				AllianceData alliance = user.Alliance;
				if (alliance != null && (type == UpdateTypes.Remove || alliance.Id == CoreBase.Game.User.Alliance.Id))
				{
					dictionary.Add(worldLocation.Key, worldLocation.Value.Data);
				}
			}
			if (dictionary.Count > 0)
			{
				this.LocationsReceived(dictionary);
			}
		}
		if (this.AllianceCityWallLocationsReceived == null)
		{
			return;
		}
		List<Point> list = new List<Point>();
		foreach (KeyValuePair<Point, Dictionary<int, WallFlags>> allianceCityWallPoint in CoreBase.Game.User.AllianceCityWallPoints)
		{
			if (type == UpdateTypes.Remove || allianceCityWallPoint.Value.ContainsKey(CoreBase.Game.User.Alliance.Id))
			{
				list.Add(allianceCityWallPoint.Key);
			}
		}
		if (list.Count > 0)
		{
			this.AllianceCityWallLocationsReceived(list);
		}
	}

	public void GetWonderLocationData(int kingdomId)
	{
		// The wonder point is fixed, so only the kingdom id changes between calls. The range spans
		// from the point to point plus one on each axis.
		CoreBase.Server.Kingdom.RequestLocations(kingdomId, _wonderLocationPoint.X, _wonderLocationPoint.X + 1, _wonderLocationPoint.Y, _wonderLocationPoint.Y + 1);
	}

	public void GetLocationData(int x, int y)
	{
		// Always uses the current city's kingdom, so this cannot ask for a point in another
		// kingdom.
		CoreBase.Server.Kingdom.RequestLocations(CoreBase.Game.User.CurrentCity.Point.Z, x, x + 1, y, y + 1);
	}

	private void KingdomLocationUpdateHandler(KingdomsLocationData v)
	{
		for (int i = 0; i < v.Locations.Count; i++)
		{
			LocationData locationData = v.Locations[i];
			// Only the first WorldWonder in the reply is reported. The other locations in it are
			// neither cached nor passed on.
			if (locationData.Type == LocationType.WorldWonder)
			{
				if (this.WonderLocationReceived != null)
				{
					this.WonderLocationReceived(locationData);
				}
				break;
			}
		}
	}
}
