/*
 * Abstract Unity map view that shows one city: it loads the city's skin, builds map sprites,
 * effects, building views and placement cells, and drives an orthographic camera from input
 * events. Awake applies saved display settings and starts InitCoroutine, which waits for the game
 * and subscribes to panel, game and building events. GameStartedHandler leads to InitCity,
 * CleanUp, the skin callback, CreateCityMap for each skin material and then CreateBuildings, which
 * counts _requiredBuildings down to zero before raising CityLoaded. Pan and zoom keep the camera
 * inside MapViewRect through UpdateZoomLimits and CalcCameraPosition. ChangeActiveState attaches
 * or detaches input and loads or unloads the sprites that subclasses create through the abstract
 * members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using Data;

public abstract class CityView_v2 : MapView, ICityView {
	#region Fields

	/// <summary>
	/// Read once by UpdateZoomLimits: the first call puts the zoom at the midpoint of the computed
	/// limits, and later calls only clamp it.
	/// </summary>
	private bool _resetZoom = true;
	/// <summary>
	/// Serves two roles: it is the delay in seconds before PanelOpenedHandler hides the city, and
	/// it is also the 0.8 factor in the double-click zoom threshold and in the _MipMapLevel value.
	/// </summary>
	private const float HIDE_OBJECT_TIMEOUT = 0.8f;
	/// <summary>
	/// PlayerPrefs keys; each setting is stored as 1 or 0 by its property setter and read back in
	/// Awake.
	/// </summary>
	private const string IS_ANIMATION_KEY = "Vikings.CityAnimation";
	private const string IS_DYNAMICSHADOWS_KEY = "Vikings.CityShadows";
	private const string IS_EFFECTS_KEY = "Vikings.CityEffects";
	protected const string IS_WATER_KEY = "Vikings.CityWater";
	/// <summary>
	/// Number of building views still loading; -1 means no load is in progress, and reaching 0
	/// fires CityLoaded.
	/// </summary>
	protected int _requiredBuildings = -1;
	protected bool _dynamicShadows = true;
	protected bool _playAnimations = true;
	/// <summary>
	/// Cell GameObjects created by ShowZoneCellCallback, kept so ChangeActiveState can show or hide
	/// them together.
	/// </summary>
	private System.Collections.Generic.List<UnityEngine.GameObject> _cellViews = new System.Collections.Generic.List<UnityEngine.GameObject>();
	/// <summary>
	/// Keyed by BuildingData.Key, so one view per building; AddBuildingView adds with
	/// Dictionary.Add, which throws on a key that is already present.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, BuildingView> _buildingViews = new System.Collections.Generic.Dictionary<string, BuildingView>();
	/// <summary>
	/// Set while a zone-cell request waits for the skin level; the building and freeOnly fields
	/// hold the latest filter, which that pending callback reads.
	/// </summary>
	private bool _showZoneCell;
	private DictionaryInfo.Building _showZoneCell_building;
	private bool _showZoneCell_freeOnly;
	/// <summary>
	/// Camera target in world units; every writer passes it through CalcCameraPosition before it
	/// reaches CameraHelper.
	/// </summary>
	private UnityEngine.Vector3 _currentCameraPosition = ((UnityEngine.Vector3)UnityEngine.Vector2.zero);
	private InputController_v2 _inputController;
	protected GameObject _skinContainer;
	protected GameObject _citySkinMaterial;
	private GameObject _objectsContainer;
	private GameObject _cellsContainer;
	public float currentCameraZoom;
	private Material defaultMtrl;
	private Material animatedMtrl;
	private GameObject cityEffects;
	private Transform cityWater;
	private Transform cityWalkers;
	/// <summary>
	/// Fraction of the fit-to-map zoom that UpdateZoomLimits turns into _minimumZoom; MaximumZoom
	/// below works the same way for _maximumZoom.
	/// </summary>
	[UnityEngine.RangeAttribute(0.01f, ((float)1))]
	public float MinimumZoom= (float)0.25;
	[UnityEngine.RangeAttribute(0.01f, ((float)1))]
	public float MaximumZoom= (float)0.75;
	/// <summary>
	/// Radius in world units of the Physics2D circle that a click probes for interactive objects.
	/// </summary>
	public float ClickDelta= (float)10;
	/// <summary>
	/// Screen-space margins from the top and bottom panels; Left and Right are always 0. They pass
	/// through Helper.ViewportToPixel before they widen or narrow the camera clamp.
	/// </summary>
	private float LeftMargine;
	private float TopMargine;
	private float RightMargine;
	private float BottomMargine;
	/// <summary>
	/// Absolute orthographic sizes computed by UpdateZoomLimits; the _fake values hold the unscaled
	/// fit zoom and a tenth of it.
	/// </summary>
	public float _maximumZoom;
	public float _minimumZoom;
	public float _fakeMaxZoom;
	public float _fakeMinZoom;
	private Material cityMaterial;
	protected System.Collections.Generic.List<SpriteRenderer> _mapSpriteRenderers;
	protected Material _mapPartMaterial;
	/// <summary>
	/// Map bounds in world units, set from the skin's width and height with origin 0,0; map content
	/// lies at negative Y because grid Y values are negated.
	/// </summary>
	public Rect MapViewRect;
	protected bool _showEffects;
	protected bool _showWater;
	public Light LightObject;
	public BundleCaching.Bundle SharedAssetsBundle;
	/// <summary>
	/// Time of the previous click that hit no interactive object; two such clicks within 0.3 s
	/// toggle the zoom.
	/// </summary>
	private float _lastClickTime;
	/// <summary>
	/// Running double-click zoom animation; scroll, zoom, click, resize and deactivation all stop
	/// it so it does not fight the new input.
	/// </summary>
	private Coroutine zoomCoroutine;
	/// <summary>
	/// Cleared when a panel opens and set when the scene comes back, so the delayed hide scheduled
	/// in PanelOpenedHandler can tell it should do nothing.
	/// </summary>
	private bool _UIWindowWasClosed;
	private Coroutine _tutorialShowPlacementCoroutine;

	#endregion


	#region Properties
	/// <summary>
	/// Assigned in Init, so the last view initialised wins.
	/// </summary>
	public static CityView_v2 Instance {
		get;
		private set;
	}
	public UnityEngine.Vector3 CurrentCameraPosition {
		get {
			return this._currentCameraPosition;
		}
	}
	public int CurrentCityId {
		get;
		protected set;
	}
	/// <summary>
	/// Only a real change persists the value and asks every building view to rebuild its shadows.
	/// </summary>
	public bool DynamicShadows {
		get {
			return this._dynamicShadows;
		}
		set {
			if ((this._dynamicShadows != value)) {
				this._dynamicShadows = value;
				PlayerPrefs.SetInt(CityView_v2.IS_DYNAMICSHADOWS_KEY, (this._dynamicShadows ? 1 : 0));
				foreach (System.Collections.Generic.KeyValuePair<string, BuildingView> building in this._buildingViews) {
					building.Value.CreateShadows();
				}
			}
		}
	}
	/// <summary>
	/// Toggles every child of cityEffects except water and walkers, which ShowWater and the prefab
	/// itself control, and then has each building view toggle its own effects.
	/// </summary>
	public bool ShowEffects {
		get {
			return this._showEffects;
		}
		set {
			if ((this._showEffects != value)) {
				this._showEffects = value;
				PlayerPrefs.SetInt(CityView_v2.IS_EFFECTS_KEY, (this._showEffects ? 1 : 0));
				if ((cityEffects != ((UnityEngine.Object)null))) {
					{
						int i = 0;
						for (; (i < cityEffects.transform.childCount); i = (int)((i + 1))) {
							Transform effect = cityEffects.transform.GetChild(i);
							if (((effect != this.cityWater) && (effect != this.cityWalkers))) {
								effect.gameObject.SetActive(this._showEffects);
							}
						}
					}
				}
				foreach (System.Collections.Generic.KeyValuePair<string, BuildingView> building in this._buildingViews) {
					building.Value.ToggleEffects();
				}
			}
		}
	}
	/// <summary>
	/// cityWater can be null before CreateCityMap runs; CreateCityMap then applies the stored
	/// _showWater itself.
	/// </summary>
	public bool ShowWater {
		get {
			return this._showWater;
		}
		set {
			if ((this._showWater != value)) {
				this._showWater = value;
				PlayerPrefs.SetInt(CityView_v2.IS_WATER_KEY, (this._showWater ? 1 : 0));
				if ((cityWater != ((UnityEngine.Object)null))) {
					cityWater.gameObject.SetActive(this._showWater);
				}
			}
		}
	}
	/// <summary>
	/// The Unity bool conversion skips views whose GameObject has already been destroyed.
	/// </summary>
	public bool PlayAnimations {
		get {
			return _playAnimations;
		}
		set {
			if ((this._playAnimations == value)) {
				return;
			}
			this._playAnimations = value;
			PlayerPrefs.SetInt(IS_ANIMATION_KEY, (this._playAnimations ? 1 : 0));
			foreach (System.Collections.Generic.KeyValuePair<string, BuildingView> building in this._buildingViews) {
				if (!((bool)((UnityEngine.Object)building.Value))) {
					continue;
				}
				building.Value.ToggleAnimations();
			}
		}
	}
	#endregion
	/// <summary>
	/// Subclass hooks for the map sprites: LoadMapSprites runs inside ChangeActiveState,
	/// CreateMapSprites and AssignSprites inside CreateCityMap, and the Optional pair during
	/// CleanUp and reactivation.
	/// </summary>
	protected abstract System.Collections.IEnumerator LoadMapSprites();
	
	protected abstract void ClearMapRenderersOptional();
	
	protected abstract void CreateMapSprites();
	
	protected abstract void CreateMapSpritesOptional();
	
	protected abstract void AssignSprites();

	public abstract bool IsSpritesExist {
		get;
	}

	/// <summary>
	/// FindObjectOfType may return null; RestoreCameraPosition, both ShowPlacement overloads and
	/// TutorialShowPlacement then return early, and no input events are subscribed.
	/// </summary>
	public override void Init() {
		base.Init();
		PanelManager.Instance.ScreenSizeChanged += PanelManager_ScreenSizeChanged;
		CityView_v2.Instance = this;
		_inputController = FindObjectOfType<InputController_v2>();
	}

	/// <summary>
	/// After a resize, the panel heights and aspect ratio change, so the zoom limits are recomputed
	/// and the zoom and position are clamped again.
	/// </summary>
	private void PanelManager_ScreenSizeChanged() {
		if (zoomCoroutine != null) {
			StopCoroutine(zoomCoroutine);
		}
		UpdateZoomLimits();
		SetZoom();
		_currentCameraPosition = (Vector3)(CalcCameraPosition(_currentCameraPosition));
	}

	/// <summary>
	/// Setting CurrentCityId to 0 lets InitCity load the same city again. Destroy is deferred to
	/// the end of the frame, so the old children still exist while the three new containers are
	/// created under this transform.
	/// </summary>
	public void CleanUp() {
		this.CurrentCityId = 0;
		this._requiredBuildings = -1;
		this._buildingViews.Clear();
		{
			int i = (int)(base.transform.childCount - 1);
			for (; (i >= 0); i = (int)((i - 1))) {
				UnityEngine.Object.Destroy(base.transform.GetChild(i).gameObject);
			}
		}

		this._cellViews.Clear();
		this.ClearMapRenderersOptional();
		_skinContainer = new GameObject("SkinContainer");
		_skinContainer.transform.parent = base.transform;

		_objectsContainer = new GameObject("ObjectsContainer");
		_objectsContainer.transform.parent = base.transform;

		_cellsContainer = new GameObject("CellsContainer");
		_cellsContainer.transform.parent = base.transform;
	}
	
	/// <summary>
	/// In building mode the cells are filtered for the selected building; otherwise a null building
	/// is passed to CanBuild.
	/// </summary>
	public void CreateGrid() {
		if (((CoreBase.Game != ((UnityEngine.Object)null)) && ((CoreBase.Game.BuildingManager != null) && CoreBase.Game.BuildingManager.IsBuildingMode))) {
			this.ShowZoneCells(CoreBase.Game.BuildingManager.Building, true);
		}
		else {
			this.ShowZoneCells(((DictionaryInfo.Building)null), true);
		}
	}
	
	/// <summary>
	/// Existing cells are always removed first. If a request is already pending, only the filter
	/// fields change, and the pending callback builds cells with the newest filter.
	/// </summary>
	public void ShowZoneCells(DictionaryInfo.Building building, bool freeOnly = true) {
		this.RemoveZoneCells();
		if ((CoreBase.Game.User == null)) {
			return;
		}
		CityData city = CoreBase.Game.User.GetCity(this.CurrentCityId);
		if ((city.Skin == null)) {
			return;
		}
		_showZoneCell_building = building;
		_showZoneCell_freeOnly = freeOnly;
		if (this._showZoneCell) {
			return;
		}
		_showZoneCell = true;
		// The callback receives the castle level at request time so ShowZoneCellCallback can
		// detect a level change and retry.
		city.GetSkinAndLevel(delegate() {
			this.ShowZoneCellCallback(city.Castle.Level);
		});
	}

	public event EmptyHandler CityLoaded;

	/// <summary>
	/// Same value as the lower X bound in CalcCameraPosition. The orthographic size is half the
	/// visible height, so scaling by width over height gives half the width: size 500 on 1920x1080
	/// gives 888.9.
	/// </summary>
	public float GetLeftPosition() {
		var screen = Vector2.zero;
		screen.y = CameraHelper.Instance.OrthographicSize;
		screen.x = (screen.y * Screen.width) / Screen.height;
		return -Helper.ViewportToPixel(LeftMargine) + MapViewRect.x + screen.x;
	}

	/// <summary>
	/// Same value as the upper Y bound in CalcCameraPosition.
	/// </summary>
	public float GetTopPosition() {
		var screen = Vector2.zero;
		screen.y = CameraHelper.Instance.OrthographicSize;
		screen.x = (screen.y * Screen.width) / Screen.height;
		return Helper.ViewportToPixel(TopMargine) - MapViewRect.y - screen.y;
	}

	public BuildingView GetBuildingViewByKey(string key) {
		return _buildingViews.ContainsKey(key) ? _buildingViews[key] : null;
	}

	/// <summary>
	/// Returns the highest-level view of the type whose level is strictly below level. With views
	/// at levels 2, 5 and 7 and level 6 it returns the level 5 view; the int.MaxValue default
	/// allows any level.
	/// </summary>
	public BuildingView GetBuildingViewByType(DictionaryInfo.BuildingType type, int level = int.MaxValue) {
		BuildingView result = null;
		foreach (var building in _buildingViews) {
			if (building.Value.Building.Building.Type == type && building.Value.Building.Level < level) {
				if (result == null || result.Building.Level < building.Value.Building.Level) {
					result = building.Value;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Returns null when no free placement exists (id -1) or when no current cell has that
	/// placement id.
	/// </summary>
	public CellView GetRandomCellViewOfType(DictionaryInfo.PlacementType placementType) {
		int placementId = GetRandomPlacementIdOfType(placementType);
		return GetCellViewByPlacementId(placementId);
	}

	/// <summary>
	/// Picks a random enabled placement of the type that no building occupies. For Fixed placements
	/// with a building id, the placement must also offer that building among its available
	/// buildings. Returns -1 when nothing qualifies.
	/// </summary>
	public int GetRandomPlacementIdOfType(DictionaryInfo.PlacementType placementType, int? buidlingId = null) {
		List<int> buildingsIndexes = new List<int>();
		CityData city = CoreBase.Game.User.GetCity(this.CurrentCityId);
		if (city == null || CoreBase.Game.Dictionary.BuildingsPlacement == null || 
		    CoreBase.Game.Dictionary.BuildingsPlacement.Count == 0) {
			return -1;
		}
		foreach (var building in city.Buildings){
			buildingsIndexes.Add(building.Value.PlacementId);
		}

		//Selecting all placement of specified type
		List<int> cellsIndexes = new List<int>();
		foreach (var building in  CoreBase.Game.Dictionary.BuildingsPlacement.Values) {
			if (building.PlacementType == placementType && !buildingsIndexes.Contains(building.Id) && building.Enabled) {
				if (placementType == DictionaryInfo.PlacementType.Fixed && buidlingId != null) {
					var res = CoreBase.Game.CityManager.GetAvailableBuildings(CoreBase.Game.User.CurrentCityId, building.Id);
					if (res.Find(b => b.Id == buidlingId && buidlingId != null) != null) {
						cellsIndexes.Add(building.Id);
					}
				}
				else {
					cellsIndexes.Add(building.Id);
				}
			}
		}
		if (cellsIndexes.Count == 0) {
			return -1;
		}
		// The int overload of Random.Range excludes its upper bound, so every index in the list is
		// valid.
		int randomPosition = UnityEngine.Random.Range(0, cellsIndexes.Count);
		int index = cellsIndexes[randomPosition];
		return index;
	}
	
	/// <summary>
	/// Defaults when nothing is saved: animations on, shadows on, effects off, water on. The
	/// setters only act on a change, so values equal to the field defaults do nothing.
	/// </summary>
	protected virtual void Awake() {
		PlayAnimations = Convert.ToBoolean(PlayerPrefs.GetInt(IS_ANIMATION_KEY,1));
		DynamicShadows = PlayerPrefs.GetInt(IS_DYNAMICSHADOWS_KEY,1) == 1;
		ShowEffects = PlayerPrefs.GetInt(IS_EFFECTS_KEY, 0) == 1;
		ShowWater = PlayerPrefs.GetInt(IS_WATER_KEY, 1) == 1;
		StartCoroutine(InitCoroutine());
	}
	
	/// <summary>
	/// Polls each frame until the game reports ready, then waits 0.2 s before subscribing to
	/// events.
	/// </summary>
	private IEnumerator InitCoroutine() {
		while ((CoreBase.Game == null) || !CoreBase.Game.IsReady) {
			yield return null;
		}
		yield return new WaitForSeconds((float)0.2);
		PanelManager.Instance.PanelOpened += this.PanelOpenedHandler;
		PanelManager.Instance.PanelWillChange += this.PanelWillChangeHandler;
		CoreBase.Game.GameStarted += this.GameStartedHandler;
		CoreBase.Game.GameStopped += this.GameStoppedHandler;
		CoreBase.Game.BuildingManager.Changed += this.BuildingManagerChangedHandler;

		// Example: 0.25 and 0.75 give 0.5. While _resetZoom is still set, the first
		// UpdateZoomLimits call replaces this with the midpoint of the absolute limits.
		if ((this.MinimumZoom != ((float)0)) && (this.MaximumZoom != ((float)0)) && (this.MaximumZoom > this.MinimumZoom)) {
			this.currentCameraZoom = (this.MinimumZoom + ((float)((this.MaximumZoom - this.MinimumZoom) / ((float)2))));
		}
		RestoreCameraPosition();
	}
	
	/// <summary>
	/// Smoothly zooms to the min or max limit while panning by positionDiff, with 0.3 s damping.
	/// SetZoom clamps the position each frame, and the final lines snap to the exact targets.
	/// </summary>
	private IEnumerator SwitchZoomCoroutine(bool toMin, UnityEngine.Vector3 positionDiff) {
		Vector3 targetPosition = CameraHelper.Instance.position + positionDiff;
		float currentZoomSpeed = 0f;
		Vector3 currentScrollSpeed = new Vector3(0f, 0f, 0f);
		float time = 0f;
		float targetZoom = toMin ? _minimumZoom : _maximumZoom;
		while (!Mathf.Approximately(currentCameraZoom, targetZoom)) {
			yield return null;
			currentCameraZoom = Mathf.SmoothDamp(currentCameraZoom, targetZoom, ref currentZoomSpeed, 0.3f);
			_currentCameraPosition = Vector3.SmoothDamp(_currentCameraPosition, targetPosition, ref currentScrollSpeed, 0.3f);
			SetZoom();
			time += Time.deltaTime;
		}
		currentCameraZoom = targetZoom;
		_currentCameraPosition = targetPosition;
		SetZoom();
	}

	/// <summary>
	/// Interactive objects under the click take it and return before the double-click timer, so
	/// clicking them never toggles the zoom.
	/// </summary>
	private void InputControllerClickEvent(Vector3 position) {
		if (!Active) {
			return;
		}
		if (zoomCoroutine != null) {
			StopCoroutine(zoomCoroutine);
		}
		Vector3 worldPoint = Camera.main.ScreenToWorldPoint(position);
		var collider = Physics2D.OverlapCircle(worldPoint, ClickDelta);
		if (collider != null) {
			var mapObj = collider.GetComponentInParent<InteractiveMapObject>();
			if (mapObj != null) {
				mapObj.OnClick();
				return;
			}
		}
		// Zooms in to the minimum when the current size is above 0.8 of the maximum, otherwise out
		// to the maximum, moving toward the click. Example: max 1000 gives threshold 800, so size
		// 900 zooms in.
		if (Time.time - _lastClickTime < 0.3) {
			zoomCoroutine = StartCoroutine(SwitchZoomCoroutine(currentCameraZoom > this._maximumZoom * HIDE_OBJECT_TIMEOUT,
		                                           		   worldPoint - CameraHelper.Instance.position));
		}
		_lastClickTime = Time.time;
	}

	/// <summary>
	/// delta is a multiplier on the orthographic size, so 1.1 shows 10% more map before the clamp
	/// to the limits.
	/// </summary>
	private void InputControllerZoomEvent(float delta)
	{
		if (!Active)
		{
			return;
		}
		if (zoomCoroutine != null) {
			StopCoroutine(zoomCoroutine);
		}
		currentCameraZoom = Mathf.Clamp((currentCameraZoom * delta), this._minimumZoom, this._maximumZoom);
		// Runs from 0 at the minimum zoom to -0.8 at the maximum. Example: min 200, max 1000, size
		// 600 gives 400 / -800 * 0.8 = -0.4.
		float hideObjectZoom = (currentCameraZoom - _minimumZoom) / (this._minimumZoom - this._maximumZoom) * HIDE_OBJECT_TIMEOUT;
		if(cityMaterial!=null)
		{
			cityMaterial.SetFloat("_MipMapLevel", hideObjectZoom);
		}
		SetZoom();
		CheckWaterfallSound();
		CheckBarracksSound();
	}

	/// <summary>
	/// The size is set before clamping because the allowed position range depends on the visible
	/// half extents.
	/// </summary>
	private void SetZoom() {
		CameraHelper.Instance.OrthographicSize = currentCameraZoom;
		_currentCameraPosition = (Vector3)(this.CalcCameraPosition(_currentCameraPosition));
		CameraHelper.Instance.SetPosition(_currentCameraPosition);
	}

	private void InputControllerScrollEvent(Vector3 delta, Vector3 pixelDelta) {
		if (!Active) {
			return;
		}
		if (zoomCoroutine != null) {
			StopCoroutine(zoomCoroutine);
		}
		// The position moves by minus delta and is then clamped to the map.
		_currentCameraPosition = (Vector3)(this.CalcCameraPosition((_currentCameraPosition - delta)));
		CameraHelper.Instance.SetPosition(_currentCameraPosition);

		CheckWaterfallSound();
		CheckBarracksSound();
	}

	/// <summary>
	/// Ignores other cities and cities without a skin. Add creates and initialises a view, Update
	/// moves, relayers and upgrades it, and Remove destroys and forgets it. Afterwards the cells
	/// and upgrade markers are rebuilt because occupancy and requirements may have changed.
	/// </summary>
	private void BuildingManagerChangedHandler(UpdateTypes type, int cityId, System.Collections.Generic.List<string> keys) {
		if ((cityId != this.CurrentCityId)) {
			return;
		}
		CityData city = CoreBase.Game.User.GetCity(cityId);
		if ((city.Skin == null)) {
			return;
		}
		foreach (string key in keys) {
			Data.BuildingData building = DataHelper.GetBuildingData(key, cityId, false);
			switch (type) {
				case UpdateTypes.Add:
					BuildingView buildingView = this.AddBuildingView(building);
					if (buildingView != null) {
						buildingView.Init(CoreBase.Game.User.GetCity(this.CurrentCityId), building);
					}
					break;
				case UpdateTypes.Update:
					if (!this._buildingViews.ContainsKey(key)) {
						break;
					}
					Point location = city.Skin.Grid[building.PlacementId];
					this._buildingViews[key].transform.localPosition = new Vector3(((float)location.X), ((float)(-location.Y)), 0f);
					int layer = 0;
					// A positive layer from the skin wins; otherwise the grid row Y is used, the
					// same rule as in AddBuildingView.
					city.Skin.Layers.TryGetValue(building.PlacementId, out layer);
					if (layer>0)
					{
						this._buildingViews[key].Layer = layer;
					}
					else
					{
						this._buildingViews[key].Layer = location.Y;
					}
					this._buildingViews[key].Upgrade(building);
					break;
				case UpdateTypes.Remove:
					if (!this._buildingViews.ContainsKey(key)) {
						continue;
					}
					this._buildingViews[key].Destroy();
					this._buildingViews.Remove(key);
					break;
			}
		}
		this.CreateGrid();
		this.CheckDependencies();
	}
	
	/// <summary>
	/// Returns null, without registering anything, when there is no user, no skin, or the placement
	/// is not on the grid. The view type is resolved through IoCSetup, so a subclass may be
	/// created, and the view is registered before it is positioned.
	/// </summary>
	protected BuildingView AddBuildingView(Data.BuildingData building) {
		if ((CoreBase.Game.User == null)) {
			return null;
		}
		CityData city = CoreBase.Game.User.GetCity(this.CurrentCityId);
		if ((city.Skin == null)) {
			return null;
		}
		if (!city.Skin.Grid.ContainsKey(building.PlacementId)) {
			CoreBase.LogError("Grid doesn't contain placement id={0}", new object[] { building.PlacementId });
			return null;
		}
	
		GameObject buildingObj = new GameObject("Building_" + building.Id + "_" + building.PlacementId);
		BuildingView result = ((BuildingView)(buildingObj.AddComponent(IoCSetup.ResolveType<BuildingView>())));
		this._buildingViews.Add(building.Key, result);
		buildingObj.transform.parent = _objectsContainer.transform;
		Point location = city.Skin.Grid[building.PlacementId];

		int layer = 0;
		city.Skin.Layers.TryGetValue(building.PlacementId, out layer);
		if (layer>0)
		{
			result.Layer = layer;
		}
		else
		{
			result.Layer = location.Y;
		}
		// Grid Y is negated for the local position, matching the cells and tutorial targets.
		buildingObj.transform.localPosition = new UnityEngine.Vector3(((float)location.X), ((float)(-location.Y)), ((float)0));
		return result;
	}
	
	protected virtual void GameStartedHandler() {
		if (CoreBase.Params.IsDebug)
			Ngui.gui.LoadScreenPanel.DebugText = "9. Init city view";
		Ngui.gui.LoadScreenPanel.IncrementStep(0.95f);
		// InitCity does nothing if this city is already shown; GameStoppedHandler's CleanUp resets
		// the id so a restart reloads it.
		InitCity(CoreBase.Game.User.CurrentCityId);
	}
	
	protected virtual void GameStoppedHandler() {
		CleanUp();
		if (SharedAssetsBundle != null) {
			SharedAssetsBundle.Unload(false);
		}
		SharedAssetsBundle = null;
	}
	
	/// <summary>
	/// Does nothing when the view is inactive, or when the scene stays visible with this view
	/// current. Otherwise, after the delay, it hides the city and disables the camera unless the
	/// scene was shown again in the meantime.
	/// </summary>
	private void PanelOpenedHandler(DynamicControl v) {
		if (!Active || (PanelManager.Instance.IsSceneVisible && ViewSwitcher.Instance.CurrentView == this)) {
			return;
		}
		this._UIWindowWasClosed = false;
		Helper.Wait(HIDE_OBJECT_TIMEOUT, delegate {
			if (this._UIWindowWasClosed) {
				return;
			}
			ToggleCityObjects(false);
			CameraHelper.Instance.TargetCamera.enabled = false;
		}, "CityView.IncreaseFPS");
	}
	
	/// <summary>
	/// Reacts only when the scene is becoming visible with this view current. It cancels the
	/// pending hide by its tag and restores objects and camera.
	/// </summary>
	private void PanelWillChangeHandler(bool isSceneWillVisible) {
		if (!isSceneWillVisible || ViewSwitcher.Instance.CurrentView != this) {
			return;
		}
		this._UIWindowWasClosed = true;
		Helper.StopWait("CityView.IncreaseFPS");
		ToggleCityObjects(true);
		CameraHelper.Instance.TargetCamera.enabled = true;
	}
	
	private void ToggleCityObjects(bool visible) {
		ToggleSkins(visible);
		ToggleBuildings(visible);
	}
	
	/// <summary>
	/// Finds skin containers by name, so it matches every child named SkinContainer under this
	/// transform.
	/// </summary>
	private void ToggleSkins(bool visible) {
		int i = 0;
		for (; (i < base.transform.childCount); i = (int)((i + 1))) {
			Transform child = base.transform.GetChild(i);
			if ((child.name == "SkinContainer")) {
				child.gameObject.SetActive(visible);
			}
		}
	}
	
	/// <summary>
	/// Only the first child of each building object is shown or hidden; animations are toggled even
	/// when there is no child.
	/// </summary>
	private void ToggleBuildings(bool visible) {
		foreach (System.Collections.Generic.KeyValuePair<string, BuildingView> buildingView in this._buildingViews) {
			buildingView.Value.ToggleAnimations(visible);
			GameObject gameObject = buildingView.Value.gameObject;
			Transform transform = gameObject.transform;
			if ((transform.childCount == 0)) {
				continue;
			}
			Transform child = transform.GetChild(0);
			if (!((bool)child)) {
				continue;
			}
			child.gameObject.SetActive(visible);
		}
	}
	
	/// <summary>
	/// The start event is logged before the same-city check, so it is logged even when nothing is
	/// reloaded.
	/// </summary>
	protected void InitCity(int CityId) {
		if ((CoreBase.GoogleAnalytics != null)) {
			CoreBase.GoogleAnalytics.LogEvent((CoreBase.FirstRun ? "register" : "connect"), "090_init_start", string.Empty, 0);
		}
		if ((this.CurrentCityId == CityId)) {
			return;
		}
		this.CleanUp();
		this.CurrentCityId = CityId;
		CityData city = CoreBase.Game.User.GetCity(this.CurrentCityId);
		// The load screen reaches its final step 0.6 s after the skin callback has run.
		city.GetSkinAndLevel(delegate() {
			CitySkinLoadCallback(city);
			Helper.Wait(0.6f, delegate() {
				Ngui.gui.LoadScreenPanel.IncrementStep(1f);
			}, null);
		});
	}
	
	/// <summary>
	/// Each skin material gets a container at its X,-Y with z 1 and its own CreateCityMap call.
	/// cityEffects and cityWater are reassigned on every pass, so the property setters act on the
	/// last material's effects.
	/// </summary>
	private void CitySkinLoadCallback(CityData city) {
		int i = 0;
		for (; (i < city.Skin.Materials.Count); i = (int)((i + 1))) {
			CitySkinMaterial material = city.Skin.Materials[i];
			_citySkinMaterial = new GameObject("CitySkinMaterial_" + i.ToString());
			_citySkinMaterial.transform.parent = this._skinContainer.transform;
			_citySkinMaterial.transform.localPosition = new UnityEngine.Vector3(((float)material.X), ((float)(-material.Y)), ((float)1));
			
			this.CreateCityMap();
		}
		this.RestoreCameraPosition();
		IntroManager.ShowGui(true);
		SoundManager.Instance.PlayMusicByName("city_map");
		this.CreateBuildings(city);
	}
	
	/// <summary>
	/// The counter starts at the total building count. Views that fail or are already loaded
	/// decrement it at once, and the rest decrement through BuildingLoadedHandler. Example: 3
	/// buildings, one off-grid and one loaded at once, leave 1 until the last view reports.
	/// </summary>
	private void CreateBuildings(CityData city) {
		this.CreateGrid();
		this._requiredBuildings = city.Buildings.Count;
		CoreBase.LogWarning("CreateBuildings: requiredBuildings=" + this._requiredBuildings);
		foreach (KeyValuePair<string, Data.BuildingData> buildingData in city.Buildings) {
			this.AddBuildingForLoading(city, buildingData.Value);
		}

		CheckDependencies();
		RestoreCameraPosition();

		// Covers the case where every view finished synchronously and the counter is already 0.
		UpdateLoadingState();
	}

	protected virtual void AddBuildingForLoading(CityData city, Data.BuildingData building) {
		BuildingView buildingView = this.AddBuildingView(building);
		if (buildingView == null) {
			this._requiredBuildings--;
			return;
		}
		buildingView.BuildingLoaded += BuildingLoadedHandler;
		buildingView.Init(city, building);
		if (!buildingView.IsLoaded) {
			return;
		}
		this._requiredBuildings--;
		buildingView.BuildingLoaded -= BuildingLoadedHandler;
	}
	
	/// <summary>
	/// Unsubscribes so each view is counted once.
	/// </summary>
	protected void BuildingLoadedHandler(BuildingView view) {
		view.BuildingLoaded -= BuildingLoadedHandler;
		this._requiredBuildings--;
		this.UpdateLoadingState();
	}
	
	/// <summary>
	/// Resetting to -1 after firing stops later decrements from reaching 0 and firing CityLoaded
	/// again.
	/// </summary>
	protected virtual void UpdateLoadingState() {
		if (this._requiredBuildings != 0) {
			return;
		}
		this._requiredBuildings = -1;
		this.FireCityLoaded();
	}

	/// <summary>
	/// The load screen is hidden only if sprites exist; the tutorial is activated before
	/// subscribers of CityLoaded run.
	/// </summary>
	protected virtual void FireCityLoaded() {
		if ((CoreBase.GoogleAnalytics != null)) {
			CoreBase.GoogleAnalytics.LogEvent((CoreBase.FirstRun ? "register" : "connect"), "100_init_success", string.Empty, 0);
		}
		if (IsSpritesExist) {
			Ngui.gui.LoadScreenPanel.Visible = false;
		}
		TutorialManager.Instance.Activate();
		if ((this.CityLoaded != null)) {
			this.CityLoaded();
		}

	}

	/// <summary>
	/// The effects prefab goes under the current _citySkinMaterial, so CitySkinLoadCallback must
	/// set that field first. A new renderer list is made before the subclass creates and assigns
	/// sprites.
	/// </summary>
	private void CreateCityMap(Sprite sprite = null) {
		GameObject cityEffectsTemplate = PoolManager.Instance.GetResource<GameObject>("Effects/CityEffects/CityEffects");
		cityEffects = (GameObject)(Instantiate(cityEffectsTemplate));
		if ((cityEffects != ((UnityEngine.Object)null))) {
			cityEffects.transform.parent = this._citySkinMaterial.transform;
			cityWater = cityEffects.transform.FindChild("Water");
			cityWalkers = cityEffects.transform.FindChild("Walkers");
			if (cityWater != null) {
				cityWater.gameObject.SetActive(_showWater);
				// sharedMaterial is changed, so the render queue change reaches every renderer
				// using that material.
				cityWater.GetComponent<Renderer>().sharedMaterial.renderQueue = 2001;
			}
			{
				int i = 0;
				for (; (i < cityEffects.transform.childCount); i = (int)((i + 1))) {
					Transform effect = cityEffects.transform.GetChild(i);
					if (((effect != this.cityWater) && (effect != this.cityWalkers))) {
						effect.gameObject.SetActive(this._showEffects);
					}
				}
			}
		}
		_mapSpriteRenderers = new List<SpriteRenderer>();
		CreateMapSprites();
		AssignSprites();
	}

	/// <summary>
	/// If the castle level changed since the request or its skin level is not loaded, it reloads
	/// and retries with the current level, leaving _showZoneCell set so new requests only update
	/// the filter.
	/// </summary>
	private void ShowZoneCellCallback(int castleLevel) {
		CityData city = CoreBase.Game.User.GetCity(this.CurrentCityId);
		int skinLevel = city.Castle.Level;
		if (skinLevel != castleLevel || !city.Skin.IsLevelLoaded(skinLevel)) {
			city.GetSkinAndLevel(delegate() {
				ShowZoneCellCallback(skinLevel);
			});
			return;
		}
		this._showZoneCell = false;
		List<int> buildingsIndexes = new List<int>();
		//If freeOnly option set we have to exclude used placements
		if (_showZoneCell_freeOnly) {
			foreach (var building in city.Buildings){
				buildingsIndexes.Add(building.Value.PlacementId);
			}
		}

		GameObject cellViewTemplate = PoolManager.Instance.GetResource<GameObject>("ViewPrefabs/CellView/CellView");

		StringBuilder sb = new StringBuilder();
		_cellViews.Clear();
		// A cell needs a free placement when freeOnly is set, a grid point, a dictionary entry,
		// and a CanBuild match for the filter building.
		var levelPlacements = city.Skin.LevelPlacements[skinLevel];
		foreach(int idx in levelPlacements) {
			if (_showZoneCell_freeOnly && buildingsIndexes.Contains(idx)) {
				continue;
			}
			if (!city.Skin.Grid.ContainsKey(idx)) {
				continue;
			}
			if (!CoreBase.Game.Dictionary.BuildingsPlacement.ContainsKey(idx)) {
				continue;
			}
			var position = CoreBase.Game.Dictionary.BuildingsPlacement[idx];
			if (!position.CanBuild(_showZoneCell_building)) {
				continue;
			}
			//Instantiate and setup cellView
			GameObject obj = (GameObject)Instantiate(cellViewTemplate);
			_cellViews.Add(obj);
			// One builder is reused for every name, such as the id, an underscore and the
			// placement type string.
			sb.Remove(0, sb.Length);
			sb.Append(idx.ToString());
			sb.Append("_");
			sb.Append(position.PlacementTypeString);
			//Adding placementId + placementType to GameObject Name
			obj.name = sb.ToString();
			obj.transform.parent = this._cellsContainer.transform;
			// Cells sit at z -2, against 0 for buildings and 1 for skin containers.
			obj.transform.localPosition = new UnityEngine.Vector3(((float)city.Skin.Grid[idx].X), ((float)(-city.Skin.Grid[idx].Y)), ((float)(-2)));
			CellView cellView = obj.GetComponent<CellView>();
			if (cellView != null) {
				cellView.PlacementId = idx;
				cellView.CityId = this.CurrentCityId;
			}
		}
	}

	/// <summary>
	/// Replacing the whole container drops every cell, and _cellViews is cleared along with it.
	/// </summary>
	public void RemoveZoneCells() {
		Destroy(this._cellsContainer);
		_cellViews.Clear();
		// A fresh container is needed because ShowZoneCellCallback parents cells to it and
		// GetCellViewByPlacementId searches it.
		_cellsContainer = new GameObject("CellsContainer");
		_cellsContainer.transform.parent = base.transform;
	}

	/// <summary>
	/// A view can upgrade only when GetUpgradeProblems returns a condition with no requirements; a
	/// null condition counts as not upgradable.
	/// </summary>
	private void CheckDependencies() {
		CityData city = CoreBase.Game.User.GetCity(this.CurrentCityId);
		foreach (System.Collections.Generic.KeyValuePair<string, Data.BuildingData> buildingData in city.Buildings) {
			Data.BuildingData building = buildingData.Value;
			if (!this._buildingViews.ContainsKey(building.Key)) {
				continue;
			}
			DictionaryInfo.Condition upgradeProblems = DataHelper.GetUpgradeProblems(building);
			bool canUpgrade = (upgradeProblems != null && (upgradeProblems.Requirements.Count == 0));
			this._buildingViews[buildingData.Key].SetCanUpgrade(canUpgrade);
		}
	}
	
	/// <summary>
	/// Needs the input controller, a ready game with a user, and a skin. It rebuilds MapViewRect
	/// and the zoom limits, sets up the orthographic camera, and centres on a fixed start point
	/// clamped into the map.
	/// </summary>
	private void RestoreCameraPosition() {
		if ((((UnityEngine.Object)_inputController) == ((UnityEngine.Object)null))) {
			return;
		}
		if (CoreBase.Game == null || !CoreBase.Game.IsReady || CoreBase.Game.User == null) {
			return;
		}
		var city = CoreBase.Game.User.GetCity(this.CurrentCityId);
		if (city.Skin == null) {
			return;
		}
		MapViewRect = new Rect(0,0, city.Skin.Width, city.Skin.Height);
		UpdateZoomLimits();
		CameraHelper.Instance.SetAngle(0);
		CameraHelper.Instance.CameraDistance = (float)4000;
		CameraHelper.Instance.SetOrthographic(true);
		CameraHelper.Instance.OrthographicSize = currentCameraZoom;
		
		_currentCameraPosition = CalcCameraPosition(new Vector2((float)1810, (float)(-1500)));
		CameraHelper.Instance.SetPosition(_currentCameraPosition);
	}

	/// <summary>
	/// The fit zoom is the smaller of the half map height scaled by screen over usable height and
	/// the half map width scaled by screen aspect. Example: 1920x1080, panels 100+80 at scale 1,
	/// map 4000x3000: usable 900, factor 1.2, candidates 1800 and 1125, so zoom 1125. With
	/// 0.25/0.75 that gives limits 281.25 and 843.75, and the first call starts at 562.5.
	/// </summary>
	private void UpdateZoomLimits() {
		LeftMargine = 0f;
		TopMargine = PanelManager.Instance.LargeUpPanelHeight * PanelManager.Instance.Scale;
		RightMargine = 0f;
		BottomMargine = PanelManager.Instance.BottomPanelHeight * PanelManager.Instance.Scale;
		float viewportHeight = Screen.height - (PanelManager.Instance.LargeUpPanelHeight + PanelManager.Instance.BottomPanelHeight) * PanelManager.Instance.Scale;
		float viewportYMultiplier = Screen.height / viewportHeight;
		float zoom = Mathf.Min(viewportYMultiplier * MapViewRect.height/2, (float)Screen.height / (float)Screen.width * MapViewRect.width / 2);
		this._maximumZoom = this.MaximumZoom * zoom;
		this._fakeMaxZoom = zoom;
		this._minimumZoom = this.MinimumZoom * zoom;
		this._fakeMinZoom = 0.1f * zoom;
		float t = MapViewRect.width/2;
		float t6 = zoom;
		// The maximum is also capped by half the map width and the fit zoom, and both limits are
		// kept at least 1, with the minimum never above the maximum.
		this._maximumZoom = Mathf.Max(Mathf.Min(new float[]{this._maximumZoom, t, t6}), ((float)1));
		this._minimumZoom = Mathf.Max(Mathf.Min(this._minimumZoom, this._maximumZoom), ((float)1));
		if (_resetZoom) {
			_resetZoom = false;
			currentCameraZoom = (_maximumZoom - _minimumZoom)/2 + _minimumZoom;
		}
		currentCameraZoom = Mathf.Clamp(currentCameraZoom, _minimumZoom, _maximumZoom);
		
		CameraHelper.Instance.OrthographicSize = currentCameraZoom;
	}

	/// <summary>
	/// Takes the first free placement in dictionary order that can hold the building and centres on
	/// it; returns false if none exists.
	/// </summary>
	public bool ShowPlacement(DictionaryInfo.Building building) {
		//Get used placements
		List<int> buildingsIndexes = new List<int>();
		CityData city = CoreBase.Game.User.GetCity(this.CurrentCityId);
		foreach (var building2 in city.Buildings) {
			buildingsIndexes.Add(building2.Value.PlacementId);
		}
		//Get free placement for specifed building
		foreach (var building3 in CoreBase.Game.Dictionary.BuildingsPlacement) {
			if (buildingsIndexes.Contains(building3.Key)) {
				continue;
			}
			if (!building3.Value.CanBuild(building)) {
				continue;
			}
			ShowPlacement(building3.Key);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Cancels any earlier tutorial move. Returns false when there is no input controller, no skin,
	/// or the placement is not on the grid; true once the animation has started.
	/// </summary>
	public bool TutorialShowPlacement(int placementId, System.Action callback) {
		if (_tutorialShowPlacementCoroutine != null) {
			StopCoroutine(_tutorialShowPlacementCoroutine);
		}
		if ((((UnityEngine.Object)_inputController) == ((UnityEngine.Object)null))) {
			return false;
		}
		var city = CoreBase.Game.User.GetCity(CurrentCityId);
		if (city.Skin == null) {
			return false;
		}
		if (!city.Skin.Grid.ContainsKey(placementId)) {
			return false;
		}
		Point location = city.Skin.Grid[placementId];
		Vector2 targetPosition = new Vector2((float)location.X, (float)(-location.Y));
		_tutorialShowPlacementCoroutine = (StartCoroutine(TutorialShowPlacementCoroutine(targetPosition, callback)));
		return true;
	}
	
	/// <summary>
	/// If the camera is anywhere but the target, it first zooms out toward the maximum, then zooms
	/// in toward the minimum while panning, and finally snaps to the clamped target.
	/// </summary>
	private IEnumerator TutorialShowPlacementCoroutine(Vector3 targetPosition, System.Action callback) {
		//Check is it need to move over map
		bool needToMove = false;
		var positionDiff = (targetPosition - CameraHelper.Instance.position);
		if (Mathf.Abs(positionDiff.x) > 0f || Mathf.Abs(positionDiff.y) > 0f) {
			needToMove = true;
		}
		float currentZoomSpeed = 0f;
		//If positioning needed zoom to max value
		if (needToMove) {
			// SmoothDamp only approaches its target, so the loops stop at 98% of the maximum and
			// 101% of the minimum rather than waiting for exact values.
			while (currentCameraZoom < _maximumZoom*0.98f) {
				yield return null;
				currentCameraZoom = Mathf.SmoothDamp(currentCameraZoom, _maximumZoom, ref currentZoomSpeed, 0.3f);
				SetZoom();
			}
		}
		currentZoomSpeed = 0f;
		//Zoom to min value with positioning
		Vector3 currentMoveSpeed = Vector3.zero;
		positionDiff = (targetPosition - CameraHelper.Instance.position);
		while (currentCameraZoom > _minimumZoom*1.01f) {
			yield return null;
			currentCameraZoom = Mathf.SmoothDamp(currentCameraZoom, _minimumZoom, ref currentZoomSpeed, 0.3f);
			_currentCameraPosition = Vector3.SmoothDamp(_currentCameraPosition, targetPosition, ref currentMoveSpeed, 0.3f);
			SetZoom();
		}

		_currentCameraPosition = (Vector3)(CalcCameraPosition(targetPosition));
		SetZoom();
		// The handle is cleared before the final frame wait, so the callback runs after end of
		// frame and no longer counts as a running move.
		_tutorialShowPlacementCoroutine = null;
		
		yield return new WaitForEndOfFrame();
		if (callback != null) {
			callback();
		}
	}
	
	/// <summary>
	/// Moves instantly, keeping the current zoom.
	/// </summary>
	public void ShowPlacement(int placementId) {
		if ((((UnityEngine.Object)_inputController) == ((UnityEngine.Object)null))) {
			return;
		}
		CityData city = CoreBase.Game.User.GetCity(this.CurrentCityId);
		if ((city.Skin == null)) {
			return;
		}
		if (!city.Skin.Grid.ContainsKey(placementId)) {
			return;
		}
		Point location = city.Skin.Grid[placementId];
		this._currentCameraPosition = ((Vector3)(this.CalcCameraPosition(new Vector2(((float)location.X), ((float)(-location.Y))))));
		CameraHelper.Instance.SetPosition(this._currentCameraPosition);
	}

	/// <summary>
	/// Keeps the view inside MapViewRect widened by the margins. Ignoring the margin terms, a
	/// 4000x3000 map with size 562.5 on 1920x1080 (half width 1000) gives X in [1000, 3000] and Y
	/// in [-2437.5, -562.5].
	/// </summary>
	private Vector2 CalcCameraPosition(Vector2 vector2) {
		var screen = Vector2.zero;
		screen.y = CameraHelper.Instance.OrthographicSize;
		screen.x = (screen.y * Screen.width) / Screen.height;
		Vector3 pos = vector2;
		pos.x = Mathf.Clamp(pos.x, -Helper.ViewportToPixel(LeftMargine) + MapViewRect.x + screen.x, Helper.ViewportToPixel(RightMargine) + MapViewRect.x + MapViewRect.width - screen.x);    
		pos.y = Mathf.Clamp(pos.y, -Helper.ViewportToPixel(BottomMargine) - MapViewRect.y - MapViewRect.height + screen.y, Helper.ViewportToPixel(TopMargine) - MapViewRect.y - screen.y);
		return ((Vector2)(pos));
	}

	/// <summary>
	/// Only the sprite references are dropped; the renderers stay so AssignSprites can refill them
	/// after LoadMapSprites.
	/// </summary>
	protected virtual void UnloadMapSprites()
	{
		if (_mapSpriteRenderers == null)
		{
			return;
		}
		for (var i = 0; i < _mapSpriteRenderers.Count; i++)
		{
			SpriteRenderer mapSpriteRenderer = _mapSpriteRenderers[i];
			if (!mapSpriteRenderer)
			{
				continue;
			}
			mapSpriteRenderer.sprite = null;
		}
	}
	
	/// <summary>
	/// Hooks called after each zoom and scroll, for sounds that depend on the view.
	/// </summary>
	protected virtual void CheckWaterfallSound() {
	}
	
	protected virtual void CheckBarracksSound() {
	}
	
	/// <summary>
	/// GetComponentsInChildren skips inactive objects by default, so cells hidden by
	/// ChangeActiveState are not found.
	/// </summary>
	private CellView GetCellViewByPlacementId(int placementId) {
		CellView[] cellViews = _cellsContainer.GetComponentsInChildren<CellView>();
		foreach (var cellView in cellViews) {
			if (cellView.PlacementId == placementId) {
				return cellView;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Does nothing if the state is unchanged. It stops both camera animations, toggles the light
	/// and city objects, and sets _UIWindowWasClosed to the new state so a pending hide aborts on
	/// activation.
	/// </summary>
	public override IEnumerator ChangeActiveState(bool activate) {
		CoreBase.Log("CityView.ChangeActiveState.begin: " + this.Active + "->" + activate);
		if ((this.Active == activate)) {
			yield break;
		}
		if (zoomCoroutine != null) {
			StopCoroutine(zoomCoroutine);
			zoomCoroutine = null;
		}
		if (_tutorialShowPlacementCoroutine != null) {
			StopCoroutine(_tutorialShowPlacementCoroutine);
			_tutorialShowPlacementCoroutine = null;
		}
		this.Active = activate;
		if (this.LightObject && this.LightObject.gameObject) {
			this.LightObject.gameObject.SetActive(activate);
		}
		ToggleCityObjects(activate);
		_UIWindowWasClosed = activate;
		if (activate) {
			if ((this._inputController != ((UnityEngine.Object)null))) {
				this._inputController.ScrollEvent += this.InputControllerScrollEvent;
				this._inputController.ZoomEvent += this.InputControllerZoomEvent;
				this._inputController.ClickEvent += this.InputControllerClickEvent;		
			}
			{
				var i = _cellViews.Count - 1;
				for (; (i >= 0); i = i - 1) {
					_cellViews[i].SetActive(true);
				}
			}
			if ((this._objectsContainer != ((GameObject)null))) {
				this._objectsContainer.SetActive(true);
			}
			RestoreCameraPosition();
			// Sprites are reloaded unless they exist and the params say to keep the map loaded.
			if (IsSpritesExist && CoreBase.Params && !CoreBase.Params.UnloadCityMap) {
				yield break;
			}

			// The subclass loader is stepped by hand and each value it yields is passed on, so
			// this coroutine waits on everything it waits on.
			IEnumerator coroutine = LoadMapSprites();
			while (coroutine.MoveNext())
			{
				yield return coroutine.Current;
			}
			CreateMapSpritesOptional();
			AssignSprites();
		}
		else {
			if ((this._inputController != ((UnityEngine.Object)null))) {
				this._inputController.ScrollEvent -= this.InputControllerScrollEvent;
				this._inputController.ZoomEvent -= this.InputControllerZoomEvent;
				this._inputController.ClickEvent -= this.InputControllerClickEvent;
			}
			{
				var i = _cellViews.Count - 1;
				for (; (i >= 0); i = i - 1) {
					_cellViews[i].SetActive(false);
				}
			}
			if ((this._objectsContainer != ((GameObject)null))) {
				this._objectsContainer.SetActive(false);
			}
			// Sprites are unloaded when Params is missing or UnloadCityMap is set.
			if (CoreBase.Params && !CoreBase.Params.UnloadCityMap) {
				yield break;
			}
			UnloadMapSprites();
		}
	}

}
