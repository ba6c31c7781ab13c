/*
 * A per-panel key/value bag: typed properties store values under fixed string keys in one
 * dictionary and read them back through Get. Get yields the type's default when a key is missing
 * or holds another type. The first WorldLocation assignment made with no prior location and no
 * point records the value's point and subscribes to the kingdom manager's location and sector
 * events. Those events re-read the location from the user's WorldLocations and reassign it,
 * raising WorldLocationChanged with the old and new values. Clean drops listeners and
 * unsubscribes.
 */
using System.Collections.Generic;
using Data;

public class PanelData
{
	private bool _worldLocationDataSubscribed = false;

	private readonly Dictionary<string, object> _dynamics = new Dictionary<string, object>();

	public event Parameter2Handler<WorldLocationData, WorldLocationData> WorldLocationChanged;

	public void Set(string key, object value)
	{
		_dynamics[key] = value;
	}

	/// <summary>
	/// A missing key and a stored value of another type both give default(T); for example, a string
	/// stored under "cityId" reads back as 0 through CityId.
	/// </summary>
	public T Get<T>(string key)
	{
		if (!Contain(key)) {
			return default(T);
		}

		object value = _dynamics[key];
		if (value is T) {
			return (T)value;
		}

		return default(T);
	}

	/// <summary>
	/// The given default when the key is absent or holds a value of another type.
	/// </summary>
	public T Get<T>(string key, T defaultValue)
	{
		object value;
		if (_dynamics.TryGetValue(key, out value) && value is T) {
			return (T)value;
		}

		return defaultValue;
	}

	public bool Contain(string key)
	{
		return _dynamics.ContainsKey(key);
	}

	/// <summary>
	/// Removing an absent key does nothing.
	/// </summary>
	public void Remove(string key)
	{
		if (_dynamics.ContainsKey(key)) {
			_dynamics.Remove(key);
		}
	}

	public User User {
		get {
			return CoreBase.Game.User;
		}
	}

	public int CityId {
		get {
			return Get<int>("cityId");
		}

		set {
			Set("cityId", value);
		}
	}

	/// <summary>
	/// Looks the city up by the current CityId, which is 0 when unset.
	/// </summary>
	public CityData City {
		get {
			return CoreBase.Game.User.GetCity(CityId);
		}
	}

	public string QueueKey {
		get {
			return Get<string>("queueKey");
		}

		set {
			Set("queueKey", value);
		}
	}

	public int PlacementId {
		get {
			return Get<int>("placementId");
		}

		set {
			Set("placementId", value);
		}
	}

	/// <summary>
	/// Get or set the research type.
	/// </summary>
	public Braredex.Vikings.Server.API.Dictionary.ResearchType ResearchType {
		get {
			return Get<Braredex.Vikings.Server.API.Dictionary.ResearchType>("researchType");
		}

		set {
			Set("researchType", value);
		}
	}

	/// <summary>
	/// Gets or sets the alliance research type.
	/// </summary>
	public Braredex.Vikings.Server.API.Dictionary.AllianceResearchType AllianceResearchType {
		get {
			return Get<Braredex.Vikings.Server.API.Dictionary.AllianceResearchType>("allianceResearchType");
		}
		set {
			Set("allianceResearchType", value);
		}
	}

	public int SkillId {
		get {
			return Get<int>("skillId");
		}

		set {
			Set("skillId", value);
		}
	}

	public ArmorData ArmorData {
		get {
			return Get<ArmorData>("ArmorData");
		}

		set {
			Set("ArmorData", value);
		}
	}

	public WorldLocationData WorldLocation {
		get {
			return Get<WorldLocationData>("worldLocation");
		}
		set {
			// The previous value is read before storing so handlers receive both the old and the
			// new location.
			WorldLocationData prev = WorldLocation;
			Set("worldLocation", value);
			// Point capture and subscription happen only when both are still unset, so later
			// assignments, including null ones from UpdateWorldLocation, keep the first point.
			if (prev == null && WorldLocationPoint == null) {
				WorldLocationPoint = value.Point;
				SubscribeWorldLocation();
			}

			if (WorldLocationChanged != null) {
				WorldLocationChanged(prev, value);
			}
		}
	}

	public Point WorldLocationPoint { get; set; }

	public int QuestKey {
		get {
			return Get<int>("questKey");
		}

		set {
			Set("questKey", value);
		}
	}

	public bool IsClose { get; set; }

	public bool? Topmost { get; set; }

	public bool DialogSuccessResult { get; set; }

	public bool IsAllianceCityPanel { get; set; }

	public void Clean()
	{
		WorldLocationChanged = null;
		UnsubscribeWorldLocation();
	}

	~PanelData()
	{
		Clean();
	}

	private void SubscribeWorldLocation()
	{
		// The flag prevents double subscription, which would run each handler twice per event.
		if (_worldLocationDataSubscribed) {
			return;
		}

		_worldLocationDataSubscribed = true;

		CoreBase.Game.KingdomManager.LocationReceived += LocationReceivedHandler;
		CoreBase.Game.KingdomManager.SectorReceived += SectorReceivedHandler;
	}

	private void UnsubscribeWorldLocation()
	{
		if (!_worldLocationDataSubscribed) {
			return;
		}

		_worldLocationDataSubscribed = false;

		CoreBase.Game.KingdomManager.LocationReceived -= LocationReceivedHandler;
		CoreBase.Game.KingdomManager.SectorReceived -= SectorReceivedHandler;
	}

	private void LocationReceivedHandler(LocationData v)
	{
		if (v.Point != WorldLocationPoint) {
			return;
		}

		UpdateWorldLocation();
	}

	private void SectorReceivedHandler(WorldSectorData data, HashSet<Point> emptyPoints)
	{
		// If the tracked point is listed as empty, the location is re-read once and the loop is
		// skipped; otherwise each sector entry at that point triggers a re-read.
		if (WorldLocationPoint != null && emptyPoints.Contains(WorldLocationPoint)) {
			UpdateWorldLocation();
			return;
		}

		for (int i = 0; i < data.Locations.Count; i++) {
			if (data.Locations[i].Point != WorldLocationPoint) {
				continue;
			}

			UpdateWorldLocation();
		}
	}

	private void UpdateWorldLocation()
	{
		// Yields null when the user's map has no entry for the point, and the assignment still
		// raises WorldLocationChanged.
		WorldLocation = CoreBase.Game.User.WorldLocations.ContainsKey(WorldLocationPoint) ?
			CoreBase.Game.User.WorldLocations[WorldLocationPoint] : null;
	}
}
