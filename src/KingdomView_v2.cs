/*
 * Shows one kingdom of the world map as a grid of reusable blocks, keeps march views over it in
 * sync, and turns camera movement and clicks into map changes. Scroll, zoom and look-at movement
 * all change `Offset`, measured in block units. A change of whole block runs `UpdateCameraPoints`,
 * which projects the viewport onto the map plane and rebuilds `VisibleRect`. It then reuses, pools
 * or creates blocks in `UpdateMap`, repositions marches, and restarts the delayed sector
 * subscription. Server data reaches the blocks through the KingdomManager events wired in
 * `SetActiveState`, and `SetInactiveState` must undo that wiring. Skin prefabs are loaded once per
 * path and shared through static caches that queue every `KingdomLocation` waiting on a load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
public class KingdomView_v2 : MapView
{
    /// <summary>
    /// Scroll distance, in block units times four, that must build up before scrolling hides the
    /// panels: 1.5/4 = 0.375 horizontally and 2/4 = 0.5 vertically.
    /// </summary>
    private const float ScrollCeilsOffsetX = 1.5f;
    private const float ScrollCeilsOffsetY = 2f;
    /// <summary>
    /// Seconds that `UpdateCoroutine` waits before it resets the scroll build-up and the fullscreen
    /// state.
    /// </summary>
    private const float AnimationResetDelay = 1f;
    /// <summary>
    /// Number of march views made ahead of time in the march pool, either at init or on activation,
    /// depending on `UnloadGlobalMap`.
    /// </summary>
    private const int MARCH_POOL_SIZE = 10;
    /// <summary>
    /// Upper limit on idle blocks kept in `_blocksPool`. `SelectBlocksToUpdateDecor` also uses it
    /// as the exclusive upper bound for a neighbouring block's X index.
    /// </summary>
    private const int POOL_SIZE = 128;
    public static KingdomView_v2 Instance;
    public float MinimumZoom = 8f;
    public float MaximumZoom = 16f;
    [Range(0f, 60f)] public float CameraAngle = 50f;
    [Range(20f, 70f)] public float FieldOfView = 40f;
    /// <summary>
    /// Block-index range around the view centre that is on screen. `SetInactiveState` sets it to an
    /// empty range (min = +infinity, max = -infinity), so the next rebuild sees a change and the
    /// block loop runs zero times.
    /// </summary>
    public Rect VisibleRect = default(Rect);
    /// <summary>
    /// Map scroll position in block units. The whole part picks which block keys are shown, and the
    /// fractional part is handed to the camera as its local position.
    /// </summary>
    public Vector3 Offset = Vector3.zero;
    public GridHelper Grid;
    /// <summary>
    /// -1 until a location is first shown. `ShowLocationCoroutine` compares it with the target's
    /// kingdom to decide whether the kingdom has to switch.
    /// </summary>
    [NonSerialized] public int CurrentKingdomId = -1;
    public bool UpdateUI = true;
    private UIPanel fogPanel;
    private GameObject shadow;
    /// <summary>
    /// Scroll distance built up since the last reset. It only decides when auto-hiding the panels
    /// starts, and `UpdateCoroutine` zeroes it.
    /// </summary>
    private Vector2 _offsetScroll;
    /// <summary>
    /// True when this view hid the panels itself and not because the user pressed the fullscreen
    /// button. Only then does `ResetFullscreen` restore them without being forced.
    /// </summary>
    private bool _forcedFullscreen;
    private Coroutine _coroutine;
    /// <summary>
    /// Set on drag start when fullscreen had been forced, so drag end can force it again after the
    /// drag cleared the flag.
    /// </summary>
    private bool _dragEndClicked;
    public Light LightObject;
    public GameObject MarchesContainer;
    /// <summary>
    /// Velocity state that `Vector3.SmoothDamp` in `LookAtPoint` reads and writes between frames. A
    /// click zeroes it so the next look-at starts from rest.
    /// </summary>
    private Vector3 currentCameraLookAtSpeed = Vector3.zero;
    public GameObject KingdomBlockPrefab;
    public Transform BlockTransform;
    /// <summary>
    /// Location to show the next time the camera settings are applied. `ShowLocation` stores it
    /// while the world GUI is not active, and activation then shows it.
    /// </summary>
    public Point TargetLocationPoint = new Point(256, 512, 0);
    public Vector2 TargetLocationPointOffset = Vector2.zero;
    [NonSerialized, HideInInspector] public Point CurrentKingdom;
    [NonSerialized, HideInInspector] public KingdomHelper.KingdomInfo CurrentKingdomSkin;
    public Transform Pool;
    /// <summary>
    /// Camera distance, kept between `MinimumZoom` and `MaximumZoom` by the zoom handler.
    /// </summary>
    private float CurrentZoom;
    private InputController_v2 _inputController;
    /// <summary>
    /// The map plane: normal along +Z through the origin. Both the visible-rect projection and
    /// click hit-testing raycast against it.
    /// </summary>
    private Plane plane = new Plane(Vector3.forward, 0);
    /// <summary>
    /// Viewport points cast onto the map: the four corners first, then the centre at index 4, which
    /// `CalcVisibleRect` treats as the reference point.
    /// </summary>
    private readonly Vector2[] _viewPortPoints =
    {
        new Vector2(1, 0),
        new Vector2(1, 1),
        new Vector2(0, 0),
        new Vector2(0, 1),
        new Vector2(.5f, .5f)
    };
    /// <summary>
    /// Blocks on screen, keyed by block index and kingdom id. `UpdateMap` replaces the whole
    /// dictionary on each rebuild.
    /// </summary>
    private Dictionary<Point, KingdomBlock> _activeBlocks = new Dictionary<Point, KingdomBlock>();
    /// <summary>
    /// Blocks that have been hidden and wait for reuse, up to `POOL_SIZE` of them. Any block beyond
    /// that is destroyed.
    /// </summary>
    private readonly Stack<KingdomBlock> _blocksPool = new Stack<KingdomBlock>();
    private Coroutine _delayedDecorUpdate;
    /// <summary>
    /// Block keys whose decor must be refreshed. The set gathers entries until the pending
    /// `UpdateDecorVisibility` run handles them in one pass.
    /// </summary>
    private HashSet<Point> _blocksToUpdateDecor = new HashSet<Point>();
    /// <summary>
    /// Enemy march views by march id. They share `_marchesPool` with the user's own marches.
    /// </summary>
    protected readonly Dictionary<string, MarchView> _activeEnemyMarches = new Dictionary<string, MarchView>();
    protected readonly Dictionary<string, MarchView> _activeMarches = new Dictionary<string, MarchView>();
    /// <summary>
    /// Pool of `MarchView` objects, built in `InitMarchesPool`. Views return to it instead of being
    /// destroyed.
    /// </summary>
    private PoolHelper<MarchView> _marchesPool;
    /// <summary>
    /// Pending delayed sector subscription. A new camera rebuild stops it and starts it again, so
    /// only the last rebuild in a burst subscribes.
    /// </summary>
    private Coroutine _subscribeCoroutine;
    /// <summary>
    /// Non-null while the tutorial pan runs. Zoom and scroll input are ignored during that time.
    /// </summary>
    private Coroutine currentTutorialCoroutine;
    private bool _automaticPanelHide = true;
    private const string AUTOMATIC_PANEL_HIDE_KEY = "Vikings.AutomaticPanelHide";
    /// <summary>
    /// Static skin cache by asset path, shared by every instance. Once a path is here, later
    /// requests are answered at once.
    /// </summary>
    private static Dictionary<string, PreparedSkinInfo> preparedSkins = new Dictionary<string, PreparedSkinInfo>();
    /// <summary>
    /// Paths with a load in progress, so a second request only queues a waiter and does not start a
    /// second load.
    /// </summary>
    private static HashSet<string> loadingSkins = new HashSet<string>();
    /// <summary>
    /// Locations waiting for each skin path. `ProcessSkin` calls each of them back and then empties
    /// the list.
    /// </summary>
    private static Dictionary<string, List<KingdomLocation>> skinWaiters = new Dictionary<string, List<KingdomLocation>>();

    /// <summary>
    /// One loaded skin prefab together with the path it was requested under.
    /// </summary>
    private class PreparedSkinInfo
    {
        public GameObject SkinObject;
        public string ModelPath;
        public List<UnityEngine.Object> TempObjects = new List<UnityEngine.Object>();
    }

    public delegate void KingdomChangedDelegate(int kingdomId);

    public delegate void PositionChangedDelegate(Point position);

    public event KingdomChangedDelegate KingdomChanged;
    public event PositionChangedDelegate PositionChanged;

    public event PositionChangedDelegate TutorialLocationShowed;

    public Dictionary<Point, KingdomBlock> ActiveBlocks { get { return _activeBlocks; } }

    /// <summary>
    /// Sets the static `Instance`, reads the saved panel-hide setting, hooks the panel manager
    /// events and finds the scene objects this view drives. It must run before any static helper
    /// that reads `Instance`.
    /// </summary>
    public override void Init()
    {
        base.Init();
        Instance = this;
        // The stored int defaults to 1, so auto-hide is on until the user turns it off.
        _automaticPanelHide = Convert.ToBoolean(PlayerPrefs.GetInt(AUTOMATIC_PANEL_HIDE_KEY, 1));

        PanelManager.Instance.PanelOpened += PanelManager_PanelOpened;
        PanelManager.Instance.PanelClosed += PanelManager_PanelClosed;
        PanelManager.Instance.PanelWillChange += PanelManager_PanelWillChange;
        PanelManager.Instance.OutdoorFullscreenChanged += OutdoorFullscreenChangedHandler;

        _inputController = FindObjectOfType<InputController_v2>();

        InitMarchesPool();

        shadow = GameObject.Find("OutDoorShadow");
        var fogObject = GameObject.Find("OutDoorFogPanel");
        if (fogObject != null) fogPanel = fogObject.GetComponent<UIPanel>();
        if (fogPanel != null)
        {
            fogPanel.gameObject.SetActive(false);
            fogPanel.alpha = 1;
        }

        // Starts at the midpoint of the zoom range. With the default limits: (16 - 8) / 2 + 8 =
        // 12.
        CurrentZoom = ((this.MaximumZoom - this.MinimumZoom) / 2) + this.MinimumZoom;
    }

    /// <summary>
    /// Runs for every opened panel but acts only while this view is current. It shows the location
    /// UI to match scene visibility and restores the panels with force.
    /// </summary>
    private void PanelManager_PanelOpened(DynamicControl v)
    {
        if (ViewSwitcher.Instance.CurrentView != this)
        {
            return;
        }

        // With the competition info panel open and the top panel in fullscreen, the kingdom
        // resource panel is switched on. `PanelManager_PanelClosed` switches it off again.
        if (PanelManager.Instance.GetPanel<CompetitionInfoPanel>() != null && Ngui.gui.UpPanel.IsFullscreen)
        {
            Ngui.gui.UpPanel.KingdomsViewResPanelEnable = true;
        }

        LocationUIController.Panel.gameObject.SetActive(PanelManager.Instance.IsSceneVisible);
        ResetFullscreen(false, true);
    }

    private void PanelManager_PanelClosed(DynamicControl v)
    {
        if (ViewSwitcher.Instance.CurrentView != this)
        {
            return;
        }

        Ngui.gui.UpPanel.KingdomsViewResPanelEnable = false;
        ResetFullscreen(false, true);
    }

    /// <summary>
    /// Acts only when the scene is about to become visible and this view is current. It brings back
    /// the location UI and asks for a UI refresh.
    /// </summary>
    private void PanelManager_PanelWillChange(bool isSceneWillVisible)
    {
        if (!isSceneWillVisible || !(ViewSwitcher.Instance.CurrentView == this))
        {
            return;
        }

        LocationUIController.Panel.gameObject.SetActive(true);
        UpdateUI = true;
    }

    /// <summary>
    /// Builds the march view pool. Pushing stops tracking and hides the view, popping shows it
    /// again, creating calls `MarchView.Create` under `MarchesContainer`, and disposal destroys the
    /// object.
    /// </summary>
    protected virtual void InitMarchesPool()
    {
        this._marchesPool = new PoolHelper<MarchView>(
            (mv) =>
            {
                mv.Tracking = false;
                mv.gameObject.SetActive(false);
            },
            (mv) => { mv.gameObject.SetActive(true); },
            () => MarchView.Create(MarchesContainer),
            (mv) => { Destroy(mv.gameObject); },
            30);

        // When the global map is unloaded on deactivation, the pool is filled in `SetActiveState`
        // instead of here.
        if (!CoreBase.Params.UnloadGlobalMap)
        {
            _marchesPool.Prepare(MARCH_POOL_SIZE);
        }
    }

    /// <summary>
    /// Persists each real change to PlayerPrefs. Setting the current value again skips the write.
    /// </summary>
    public bool AutomaticPanelHide
    {
        get { return _automaticPanelHide; }
        set
        {
            if (_automaticPanelHide == value)
            {
                return;
            }

            _automaticPanelHide = value;
            PlayerPrefs.SetInt(AUTOMATIC_PANEL_HIDE_KEY, _automaticPanelHide ? 1 : 0);
        }
    }

    /// <summary>
    /// Any change to the user's march queue rebuilds the user's march views in place, without
    /// moving them.
    /// </summary>
    private void MarchManager_QueueChanged(UpdateTypes v1, int v2, List<string> v3)
    {
        RebuildUserMarches(false);
    }

    /// <summary>
    /// Writes a received sector's locations into its block. Sectors for another kingdom, an
    /// inactive view, an unknown kingdom or a block that is not on screen are dropped. Each
    /// location lands in cell (X % 4, Y % 8) of the block, and points listed as missing are
    /// cleared.
    /// </summary>
    private void OnSectorReceived(WorldSectorData sectorData, HashSet<Point> missingLocations)
    {		
        if (sectorData.KingdomId != CurrentKingdomId)
        {
            return;
        }

        if (!gameObject.activeSelf)
        {
            return;
        }

        var locations = sectorData.Locations;

        KingdomData kingdom;
		if (!CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(sectorData.KingdomId, out kingdom))
        {
            return;
        }

        var blockKey = new Point(sectorData.X, sectorData.Y, sectorData.KingdomId);

        KingdomBlock block;
        if (!_activeBlocks.TryGetValue(blockKey, out block))
        {
            return;
        }

        for (int i = 0; i < locations.Count; i++)
        {
            var locationData = locations[i];

            // The demo location point is filled with the manager's demo data in place of the
            // server data for that point.
            if (KingdomManager.DemoLocationPoint == locationData.Point)
            {
                block.SetLocation(new Vector2(locationData.Point.X%4, locationData.Point.Y%8),
                KingdomManager.DemoLocationData);
            }
            else
            {
                block.SetLocation(new Vector2(locationData.Point.X%4, locationData.Point.Y%8), locationData);
            }

            SelectBlocksToUpdateDecor(locationData.Point, blockKey);
        }

        // Points the server reported as empty are cleared so stale locations from an earlier view
        // of this block do not remain.
        foreach (var missingLocation in missingLocations)
        {
            block.ClearLocation(new Vector2(missingLocation.X%4, missingLocation.Y%8), missingLocation);
        }

        // Only one decor pass is scheduled at a time. Further sectors in the same frame only add
        // keys to `_blocksToUpdateDecor`.
        if (_delayedDecorUpdate == null)
        {
            _delayedDecorUpdate = StartCoroutine(UpdateDecorVisibility());
        }
    }

    /// <summary>
    /// Refreshes alliance city walls for one on-screen sector. It walks every location index the
    /// sector covers and sets or clears the wall for each, according to the user's
    /// `AllianceCityWallPoints`.
    /// </summary>
    private void OnAllianceCityWallSectorReceived(AllianceCityWallSectorData sectorData)
    {
        if (sectorData.KingdomId != CurrentKingdomId)
        {
            return;
        }

        if (!gameObject.activeSelf)
        {
            return;
        }

        var walls = sectorData.Walls;
		KingdomData kingdom;
		if (!CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(sectorData.KingdomId, out kingdom))
        {
            return;
        }

        var blockKey = new Point(sectorData.X, sectorData.Y, sectorData.KingdomId);

        KingdomBlock block;
        if (!_activeBlocks.TryGetValue(blockKey, out block))
        {
            return;
        }
        // Sector (sx, sy) covers location X from sx * X_COUNT_LOCATIONS up to, but not including,
        // (sx + 1) * X_COUNT_LOCATIONS, and Y in the same way with Y_COUNT_LOCATIONS.
        for (int i = sectorData.X * KingdomManager.X_COUNT_LOCATIONS;
            i < (sectorData.X * KingdomManager.X_COUNT_LOCATIONS) + KingdomManager.X_COUNT_LOCATIONS;
            i++)
        {
            for (int j = sectorData.Y * KingdomManager.Y_COUNT_LOCATIONS;
                j < (sectorData.Y * KingdomManager.Y_COUNT_LOCATIONS) + KingdomManager.Y_COUNT_LOCATIONS;
                j++)
            {
                var point = new Point(i, j, sectorData.KingdomId);
                if (CoreBase.Game.User.AllianceCityWallPoints.ContainsKey(point))
                {
                    block.SetAllianceWall(new Vector2(point.X%4, point.Y%8),
                        CoreBase.Game.User.AllianceCityWallPoints[point]);
                }
                else
                {
                    block.ClearAllianceWall(new Vector2(point.X%4, point.Y%8));
                }
            }
        }
    }

    /// <summary>
    /// Applies a single location update to its block on screen, if there is one, and schedules a
    /// decor pass.
    /// </summary>
    private void OnLocationReceived(LocationData location)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        Point p = location.Point;

        if (p.Z != CurrentKingdomId)
        {
            return;
        }
        Point blockKey = new Point();

        KingdomData kingdom = null;
		if (!CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(p.Z, out kingdom))
        {
            return;
        }

        // Location (10, 21) maps to block (10 / 4, 21 / 8) = (2, 2) and then to cell (10 % 4, 21 %
        // 8) = (2, 5).
        blockKey.X = p.X/4;
        blockKey.Y = p.Y/8;
        blockKey.Z = p.Z;

        KingdomBlock block;
        if (!_activeBlocks.TryGetValue(blockKey, out block))
        {
            return;
        }

        block.SetLocation(new Vector2(p.X%4, p.Y%8), location);
        SelectBlocksToUpdateDecor(p, blockKey);
        if (_delayedDecorUpdate == null)
        {
            _delayedDecorUpdate = StartCoroutine(UpdateDecorVisibility());
        }
    }

    /// <summary>
    /// Batch form of `OnLocationReceived`. Each entry is filtered on its own, and only one decor
    /// pass is scheduled at the end.
    /// </summary>
    private void OnLocationsReceived(Dictionary<Point, LocationData> locations)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        // A single key object is reused for every entry. It only serves as a lookup key and is
        // never stored.
        Point blockKey = new Point();
        foreach (var loc in locations)
        {
            if (loc.Key.Z != CurrentKingdomId)
            {
                continue;
            }

            KingdomData kingdom = null;
			if (!CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(loc.Key.Z, out kingdom))
            {
                continue;
            }

            blockKey.X = loc.Key.X/4;
            blockKey.Y = loc.Key.Y/8;
            blockKey.Z = loc.Key.Z;

            KingdomBlock block;
            if (!_activeBlocks.TryGetValue(blockKey, out block))
            {
                continue;
            }

            block.SetLocation(new Vector2(loc.Key.X%4, loc.Key.Y%8), loc.Value);
            SelectBlocksToUpdateDecor(loc.Key, blockKey);
        }

        if (_delayedDecorUpdate == null)
        {
            _delayedDecorUpdate = StartCoroutine(UpdateDecorVisibility());
        }
    }

    /// <summary>
    /// Refreshes the alliance wall state for the given points. Each point on an on-screen block of
    /// the current kingdom is set from `AllianceCityWallPoints` or cleared.
    /// </summary>
    private void OnAllianceCityWallLocationsReceived(IEnumerable<Point> locations)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        Point blockKey = new Point();
        foreach (var loc in locations)
        {
            if (loc.Z != CurrentKingdomId)
            {
                continue;
            }

            KingdomData kingdom = null;
			if (!CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(loc.Z, out kingdom))
            {
                continue;
            }
            blockKey.X = loc.X/4;
            blockKey.Y = loc.Y/8;
            blockKey.Z = loc.Z;

            KingdomBlock block;
            if (!_activeBlocks.TryGetValue(blockKey, out block))
            {
                continue;
            }

            if (CoreBase.Game.User.AllianceCityWallPoints.ContainsKey(loc))
            {
                block.SetAllianceWall(new Vector2(loc.X%4, loc.Y%8), CoreBase.Game.User.AllianceCityWallPoints[loc]);
            }
            else
            {
                block.ClearAllianceWall(new Vector2(loc.X%4, loc.Y%8));
            }
        }
    }

    /// <summary>
    /// Marks the location's block and the neighbouring blocks that a location near an edge can
    /// reach for a decor refresh. Location (6, 9) in block (1, 1) has 6 % 4 = 2 and 9 % 8 = 1, so
    /// it adds (1, 1), (2, 1), (2, 0) and (1, 0).
    /// </summary>
    private void SelectBlocksToUpdateDecor(Point locationPoint, Point sectorPoint)
    {
        this._blocksToUpdateDecor.Add(new Point(sectorPoint));
        // Columns 2 and 3 of a block reach the block to the right, and together with rows 0 and 1
        // also the block up and to the right. Columns 0 and 1 reach the left side in the same way.
        if ((locationPoint.X % 4) > 1)
        {
            var xOffsetPoint = new Point(sectorPoint);
            xOffsetPoint.X++;
            // The neighbour is kept only inside the 0 to `POOL_SIZE` - 1 index range, and a
            // negative Y is skipped.
            if (xOffsetPoint.X < POOL_SIZE)
            {
                this._blocksToUpdateDecor.Add(new Point(xOffsetPoint));
            }

            if ((locationPoint.Y % 8) < 2)
            {
                xOffsetPoint.Y--;
                if (xOffsetPoint.Y >= 0)
                {
                    this._blocksToUpdateDecor.Add(new Point(xOffsetPoint));
                }
            }
        }
        if ((locationPoint.X % 4) < 2)
        {
            var xOffsetPoint = new Point(sectorPoint);
            xOffsetPoint.X--;
            if (xOffsetPoint.X >= 0)
            {
                this._blocksToUpdateDecor.Add(new Point(xOffsetPoint));
            }

            if ((locationPoint.Y % 8) < 2)
            {
                xOffsetPoint.Y--;
                if (xOffsetPoint.Y >= 0)
                {
                    this._blocksToUpdateDecor.Add(new Point(xOffsetPoint));
                }
            }
        }
        if ((locationPoint.Y % 8) < 2)
        {
            var xOffsetPoint = new Point(sectorPoint);
            xOffsetPoint.Y--;
            if (xOffsetPoint.Y >= 0)
            {
                this._blocksToUpdateDecor.Add(new Point(xOffsetPoint));
            }
        }
    }

    /// <summary>
    /// Runs one frame late, so every location update that arrived in that frame is handled by a
    /// single call per block. Keys whose block has since left the screen are skipped.
    /// </summary>
    private IEnumerator UpdateDecorVisibility()
    {
        // The one-frame wait is what lets a burst of sector and location events merge into one
        // pass.
        yield return null;
        foreach (var point in this._blocksToUpdateDecor)
        {
            KingdomBlock block = null;
            if (!this._activeBlocks.TryGetValue(point, out block))
            {
                continue;
            }

            block.UpdateDecorVisibility();
        }

        // Clearing the set and nulling the handle allows the next update to schedule a fresh pass.
        this._blocksToUpdateDecor.Clear();
        this._delayedDecorUpdate = null;
    }

    /// <summary>
    /// Applies perspective, field of view and angle to the camera, then shows the stored target
    /// location. That last step is what builds the map after activation.
    /// </summary>
    private void UpdateCameraSettings()
    {
        CameraHelper.Instance.SetOrthographic(false);
        CameraHelper.Instance.SetFieldOfView(this.FieldOfView);
        CameraHelper.Instance.SetAngle(this.CameraAngle);
        ShowLocationInternal(TargetLocationPoint, TargetLocationPointOffset);
    }

    /// <summary>
    /// Casts the five viewport points onto the map plane and recomputes `VisibleRect`. If the rect
    /// changed, or `force` is set, it rebuilds blocks and march positions and restarts the delayed
    /// subscription. Without a main camera it does nothing.
    /// </summary>
    private void UpdateCameraPoints(bool force = false)
    {
        if (!Camera.main)
        {
            return;
        }

        var visiblePositions = new Vector3[5];
        for (int i = 0; i < 5; i++)
        {
            var ray = Camera.main.ViewportPointToRay(_viewPortPoints[i]);
            var intersection = Vector3.zero;
            var hitDistance = 0f;
            // A ray that misses the plane, for example above the horizon, leaves its point at the
            // origin.
            if (plane.Raycast(ray, out hitDistance))
            {
                intersection = ray.GetPoint(hitDistance);
            }
            visiblePositions[i] = intersection;
        }

        var lastVisibleRect = VisibleRect;
        CalcVisibleRect(visiblePositions);
        // All four edges are compared, so movement inside the current block range does not trigger
        // a rebuild.
        if (force || lastVisibleRect.xMin != VisibleRect.xMin || lastVisibleRect.xMax != VisibleRect.xMax ||
            lastVisibleRect.yMin != VisibleRect.yMin || lastVisibleRect.yMax != VisibleRect.yMax)
        {
            UpdateMap();
            RebuildUserMarches(true);
            UpdateEnemyMarchesPosition();
            // Stopping the previous subscription first means a fast run of rebuilds subscribes
            // only once, after the last one.
            if (this._subscribeCoroutine != null)
            {
                this.StopCoroutine(_subscribeCoroutine);
            }
            this._subscribeCoroutine = this.StartCoroutine(this.Subscribe());
        }
    }

    /// <summary>
    /// Waits 20 frames, then subscribes the server to every on-screen block whose kingdom is known
    /// and asks for their sector data. Enemy marches are cleared so they come back for the new
    /// area.
    /// </summary>
    private IEnumerator Subscribe()
    {
        var subscribtionDelay = 20;
        for (int i = 0; i < subscribtionDelay; i++)
        {
            yield return null;
        }
        var points = new List<Point>();
        foreach (var b in _activeBlocks)
        {
            if (!CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(b.Value.KingdomId))
            {
                continue;
            }
            points.Add(new Point(b.Value.SX, b.Value.SY, b.Value.KingdomId));
        }
		// Subscribing comes before the request, so updates that follow the initial data are also
		// received.
		CoreBase.Game.KingdomManager.SubscribeSectors(points);
		CoreBase.Game.KingdomManager.RequestKingdomSectorsFromServer(points);
		CoreBase.Game.MarchManager.ClearEnemyMarches();
        _subscribeCoroutine = null;
    }

    /// <summary>
    /// Turns the four corner hits into a block range relative to the centre hit at index 4, floored
    /// and ceiled to whole numbers. Corner x from -3 to 5 with centre x 1 gives xMin = floor(1 - 5)
    /// = -4 and xMax = ceil(1 - (-3)) = 4.
    /// </summary>
    private void CalcVisibleRect(Vector3[] rect)
    {
        var xMin = Mathf.Min(rect[0].x, rect[1].x, rect[2].x, rect[3].x);
        var xMax = Mathf.Max(rect[0].x, rect[1].x, rect[2].x, rect[3].x);

        var yMin = Mathf.Min(rect[0].y, rect[1].y, rect[2].y, rect[3].y);
        var yMax = Mathf.Max(rect[0].y, rect[1].y, rect[2].y, rect[3].y);

        VisibleRect.xMin = Mathf.FloorToInt(rect[4].x - xMax);
        VisibleRect.xMax = Mathf.CeilToInt(rect[4].x - xMin);

        VisibleRect.yMin = Mathf.FloorToInt(rect[4].y - yMax);
        VisibleRect.yMax = Mathf.CeilToInt(rect[4].y - yMin);
    }

    /// <summary>
    /// Rebuilds the on-screen block set for the current `VisibleRect` and `Offset`. Blocks that
    /// stay are moved, blocks that left are reused for new keys, and the remaining ones are pooled
    /// or destroyed. Newly filled sectors are then requested from the cache.
    /// </summary>
    private void UpdateMap()
    {
        if (BlockTransform == null)
        {
            return;
        }

        if (KingdomBlockPrefab == null)
        {
            return;
        }

        // `CheckExsistingsBlocks` moves surviving blocks out of `_activeBlocks` into
        // `existsPoints`. Afterwards `_activeBlocks` holds only blocks that went off screen.
        var existsPoints = new Dictionary<Point, KingdomBlock>();
        var points = new List<Point>();
        var xy = new List<Vector2>();

        CheckExsistingsBlocks(existsPoints, points, xy);

        var blocks = new List<KingdomBlock>(_activeBlocks.Values);
        var blocksToUpdate = new List<Point>();
        // The dictionary is replaced, not cleared, because `CreateMissingBlocks` fills it again
        // from scratch.
        _activeBlocks = new Dictionary<Point, KingdomBlock>();

        CreateMissingBlocks(blocks, existsPoints, blocksToUpdate, points, xy);


        // Off-screen blocks that no new key took go to the pool, hidden, until it holds
        // `POOL_SIZE`. Any more are destroyed.
        for (int i = 0; i < blocks.Count; i++)
        {
            if (_blocksPool.Count < POOL_SIZE)
            {
                blocks[i].gameObject.SetActive(false);
                _blocksPool.Push(blocks[i]);
            }
            else
            {
                Destroy(blocks[i].gameObject);
            }
        }
        // Only blocks that got a new key inside the map range are listed here, so blocks that were
        // simply moved keep their data.
        if (blocksToUpdate.Count > 0)
        {
			CoreBase.Game.KingdomManager.RequestKingdomSectorsFromCache(blocksToUpdate);
        }

        //Запускаем выгрузку мусора в ближайшее время
        Helper.Wait(5, UnloadUnusedAssetsHandler, "UnloadMapAssets");
    }

    /// <summary>
    /// Unloads unused assets after a map rebuild. While the view is inactive it stops. While a
    /// panel is visible or opening it tries again 5 units later under the same wait key.
    /// </summary>
    private void UnloadUnusedAssetsHandler()
    {
        if (!this.Active)
        {
            return;
        }

        if (PanelManager.Instance.IsAnyPanelVisible || PanelManager.Instance.IsPanelOpening)
        {
            Helper.Wait(5, UnloadUnusedAssetsHandler, "UnloadMapAssets");
            return;
        }

        CoreBase.UnloadUnusedAssets();
    }

    /// <summary>
    /// Syncs `_activeMarches` with the marches of all the user's cities. New ones get a pooled
    /// view, existing ones are repositioned when `reposition` is set, and views whose march is gone
    /// go back to the pool. Spy marches, marches with no type and marches in another kingdom are
    /// skipped.
    /// </summary>
    private void RebuildUserMarches(bool reposition)
    {
        if (CoreBase.Game.User == null)
        {
            return;
        }

        // Starts with every shown march id. Each march still present removes its id, so the ids
        // left over are the views to release.
        var oldMarchViews = new HashSet<string>(_activeMarches.Keys);

        foreach (var c in CoreBase.Game.User.Cities)
        {
            foreach (var m in c.Value.March)
            {
                if (m.Value.Type == MarchType.Spy
                    || m.Value.Type == MarchType.None
                    || m.Value.Location.Point.Z != CurrentKingdomId)
                {
                    continue;
                }
                oldMarchViews.Remove(m.Key);
                MarchView mv = null;
                if (!_activeMarches.TryGetValue(m.Key, out mv))
                {
                    mv = GetMarchView(m.Value.GetViewData());

                    // A march view is placed by its kingdom's offset from the current kingdom, 512
                    // units per kingdom step. A kingdom at (3, 2) seen from (2, 2) gives local
                    // position (512, 0).
                    var marchPoint = CoreBase.Game.KingdomManager.KingdomsById[m.Value.Location.Point.Z].Point;
                    mv.transform.localScale = Vector3.one;
                    mv.transform.localPosition = new Vector3(
                        (marchPoint.X - CurrentKingdom.X)*512,
                        (marchPoint.Y - CurrentKingdom.Y)*512);

                    _activeMarches.Add(m.Key, mv);
                }
                else if (reposition)
                {
                    var marchPoint = CoreBase.Game.KingdomManager.KingdomsById[m.Value.Location.Point.Z].Point;
                    mv.transform.localPosition = new Vector3(
                        (marchPoint.X - CurrentKingdom.X)*512,
                        (marchPoint.Y - CurrentKingdom.Y)*512);
                }
                // Data is applied to every kept march on every rebuild, not only to new ones.
                mv.Init(m.Value.GetViewData());
            }
        }

        // The container follows the map scroll so marches stay fixed to the ground: x is set to
        // ceil(-Offset.x) and y to floor(Offset.y).
        if (MarchesContainer != null)
        {
            var containerPos = Offset;

            containerPos.x = Mathf.Ceil(-containerPos.x);
            containerPos.y = Mathf.Floor(containerPos.y);

            MarchesContainer.transform.localPosition = containerPos;
        }

        foreach (var mId in oldMarchViews)
        {
            MarchView mv = null;
            if (_activeMarches.TryGetValue(mId, out mv))
            {
                _activeMarches.Remove(mId);
                RemoveMarchView(mv);
            }
        }
    }

    /// <summary>
    /// Hook for subclasses. By default a view is taken from the pool and the data argument is
    /// ignored.
    /// </summary>
    protected virtual MarchView GetMarchView(MarchViewData data)
    {
        return _marchesPool.Pop();
    }

    protected virtual void RemoveMarchView(MarchView mv)
    {
        _marchesPool.Push(mv);
    }

    /// <summary>
    /// For each visible key it uses the block that was already there, or else an off-screen block,
    /// or else a pooled one, or else a new instance, in that order. It places the block at its
    /// visible-rect cell with Y flipped and adds it to `_activeBlocks`.
    /// </summary>
    private void CreateMissingBlocks(List<KingdomBlock> blocksToCache, Dictionary<Point, KingdomBlock> blocksToMove, List<Point> blocksToRequest, List<Point> points, List<Vector2> xy)
    {
        for (int i = 0; i < points.Count; i++)
        {
            var p = points[i];

            var createdNew = false;
            KingdomBlock b;
            if (!blocksToMove.TryGetValue(p, out b))
            {
                // Off-screen blocks are already active, so only a block taken from the pool needs
                // `SetActive(true)` below.
                if (blocksToCache.Count > 0)
                {
                    b = blocksToCache[0];
                    blocksToCache.RemoveAt(0);
                    b.Clear();
                }
                else
                    if (_blocksPool.Count > 0)
                    {
                        b = _blocksPool.Pop();
                        b.Clear();
                        createdNew = true;
                    }
                    else
                    {
                        // A new instance is parented under `BlockTransform`, so the positions set
                        // below are relative to the map.
                        var obj = Instantiate(KingdomBlockPrefab) as GameObject;
                        b = obj.GetComponent<KingdomBlock>();
                        obj.transform.SetParent(this.BlockTransform);
                    }

                // Keys outside block indices 0 to 127 are set up with no skin and are never
                // requested from the server. They show the area past the map's edge.
                if (p.X < 0 || p.X > 127 || p.Y < 0 || p.Y > 127)
                {
                    b.Init(p.X, p.Y, CurrentKingdomId, null);
                }
                else
                {
                    b.Init(p.X, p.Y, CurrentKingdomId, CurrentKingdomSkin);
                    blocksToRequest.Add(new Point(b.SX, b.SY, CurrentKingdomId));
                }
            }

            // The visible-rect cell, not the block key, sets the local position, so the camera
            // only ever works near the origin while `Offset` carries the world position.
            b.transform.localPosition = new Vector3(xy[i].x, -xy[i].y, 0);
            if (createdNew)
            {
                b.gameObject.SetActive(true);
            }

            _activeBlocks.Add(p, b);
        }
    }

    /// <summary>
    /// Lists every block key in `VisibleRect` shifted by floor(`Offset`), along with its
    /// visible-rect cell. It moves any block already shown for that key into `blocksToMove`. With
    /// an empty rect after deactivation it produces nothing.
    /// </summary>
    private void CheckExsistingsBlocks(Dictionary<Point, KingdomBlock> blocksToMove, List<Point> points, List<Vector2> xy)
    {
        for (float i = VisibleRect.xMin; i <= VisibleRect.xMax; i++)
        {
            for (float j = VisibleRect.yMin; j <= VisibleRect.yMax; j++)
            {
                Point p = new Point();

                // The visible-rect cell -2 at Offset.x 5.7 gives block X = -2 + 5 = 3.
                int x = Mathf.RoundToInt(i) + Mathf.FloorToInt(this.Offset.x);
                int y = Mathf.RoundToInt(j) + Mathf.FloorToInt(this.Offset.y);

                p.X = x;
                p.Y = y;
                p.Z = CurrentKingdomId;

                KingdomBlock b;
                if (_activeBlocks.TryGetValue(p, out b))
                {
                    blocksToMove.Add(p, b);
                    _activeBlocks.Remove(p);
                }

                points.Add(p);
                xy.Add(new Vector2(i, j));
            }
        }
    }
    
    /// <summary>
    /// Moves `Offset` one `SmoothDamp` step toward a target given as a location-space offset, with
    /// X divided by 4 and Y divided by 4 and negated. It clamps to the map, raises
    /// `PositionChanged` if the location changed, rebuilds on a block change and passes the
    /// fractional part to the camera. It has to be called every frame to arrive.
    /// </summary>
    public void LookAtPoint(Point p, Vector3 marchOffset, float time)
    {
        if (this == null || !gameObject.activeSelf)
        {
            return;
        }

        KingdomData kingdom = null;
		// An invalidated kingdom id falls back to the user's current city kingdom before the
		// existence check.
		if (p.Z == KingdomManager.InvalidatedKindomId)
        {
            p.Z = CoreBase.Game.User.CurrentCity.KingdomId;
        }

		if (!CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(p.Z, out kingdom))
        {
            return;
        }

        var cameraDestination = new Vector3(marchOffset.x / 4, (marchOffset.y / 4) * -1);

        // `currentCameraLookAtSpeed` carries velocity between calls, and `time` is the approximate
        // time needed to reach the target.
        var offset = Vector3.SmoothDamp(
            this.Offset,
            cameraDestination,
            ref currentCameraLookAtSpeed, time);

        // restrict camera offset by map
        if (offset.x < 0)
        {
            offset.x = 0;
        }
        else if (offset.x > KingdomManager.CountLocations)
        {
            offset.x = KingdomManager.CountLocations;
        }

        if (offset.y < 0)
        {
            offset.y = 0;
        }
        else if (offset.y > KingdomManager.CountLocations)
        {
            offset.y = KingdomManager.CountLocations;
        }

        // Has to run before `Offset` is assigned, because it compares the new value against the
        // old one.
        CheckPositionChanged(offset);

        // Only a change of whole block forces the block set to be rebuilt. Smaller steps just move
        // the camera.
        if (Mathf.FloorToInt(this.Offset.x) != Mathf.FloorToInt(offset.x) ||
            Mathf.FloorToInt(this.Offset.y) != Mathf.FloorToInt(offset.y))
        {
            this.Offset = offset;
            UpdateCameraPoints(true);
        }
        else
        {
            this.Offset = offset;
        }

        // The fractional part is the camera's local offset inside the current block. Y is negated
        // because block rows grow downward.
        Vector3 offsetDelta = this.Offset;
        offsetDelta.x %= 1;
        offsetDelta.y %= 1;

        offsetDelta.y = -offsetDelta.y;

        CameraHelper.Instance.SetPosition(offsetDelta);
    }

    /// <summary>
    /// Stops march tracking and restarts the tutorial pan from start toward end. A pan already
    /// running is stopped first.
    /// </summary>
    public void ShowLocationTutorial(Point start, Point end)
    {
        ToggleOffMarchTracking();

        if (this.currentTutorialCoroutine != null)
        {
            this.StopCoroutine(this.currentTutorialCoroutine);
        }
        this.currentTutorialCoroutine = this.StartCoroutine(this.ShowLocationTutorialCoroutine(start, end));
    }

    /// <summary>
    /// Waits one frame and then two seconds, then calls `LookAtPoint` each frame until `Offset` is
    /// within 0.025 of the target. It then snaps to the end location and raises
    /// `TutorialLocationShowed`.
    /// </summary>
    private IEnumerator ShowLocationTutorialCoroutine(Point start, Point end)
    {
        yield return null;
        // End (8, 6) gives (8, -3) after halving and negating Y, then (8.5, -3) because row 6 is
        // even. The target offset is (2.125, 0.75), which is the same destination `LookAtPoint`
        // computes from this value.
        var endPosition = (Vector3) end.Vector2();
        endPosition.y = -endPosition.y/2;
        if (end.Y%2 == 0)
        {
            endPosition.x += 0.5f;
        }

        var targetOffset = new Vector3(endPosition.x/4, -endPosition.y/4);

        bool stop = false;

        yield return new WaitForSeconds(2.0f);

        // When the distance falls below the threshold, one more `LookAtPoint` call still runs
        // before the loop ends.
        while (!stop)
        {
            var magnitude = (targetOffset - Offset).magnitude;
            if (magnitude < 0.0250f)
            {
                stop = true;
            }

            this.LookAtPoint(start, endPosition, 2f);

            yield return null;
        }

        currentTutorialCoroutine = null;

        // Snapping to the exact location removes the small gap that smooth damping leaves.
        ShowLocationInternal(end);

		if (this.TutorialLocationShowed != null) 
		{
			TutorialLocationShowed(end);
		}
    }

    /// <summary>
    /// Returns a location's position relative to the current `Offset`, in block units. Points in
    /// another kingdom return zero.
    /// </summary>
    public Vector2 GetCoords(Point p)
    {
        if (p.Z != CurrentKingdomId)
        {
			return Vector2.zero;
        }
        var xy = new Vector2(p.X, p.Y);
        if (p.Y%2 == 0)
        {
            xy.x += 0.5f;
        }

        // Point (6, 8) has an even row, so x becomes 6.5, and (6.5 / 4, 8 / 8) = (1.625, 1) minus
        // `Offset`.
        return new Vector3(xy.x/4, xy.y/8) - Offset;
    }
    
    /// <summary>
    /// Shows a location now if the world GUI is active. Otherwise it stores the target and switches
    /// the GUI to the world, and activation later shows the stored target through
    /// `UpdateCameraSettings`.
    /// </summary>
    public static void ShowLocation(Point point, Vector2 offset = default(Vector2))
    {
        ToggleOffMarchTracking();
        if (CoreBase.GuiManager.CurrentLocation == GUILocationType.World)
        {
            Instance.ShowLocationInternal(point, offset);
        }
        else
        {
            Instance.TargetLocationPoint = point;
            Instance.TargetLocationPointOffset = offset;
            CoreBase.GuiManager.ChangeLocation(GUILocationType.World);
        }
    }

    /// <summary>
    /// Turns off tracking on every own and enemy march view. Before `Init` has set `Instance` it
    /// does nothing.
    /// </summary>
    public static void ToggleOffMarchTracking()
    {
        if (Instance == null)
        {
            return;
        }

        foreach (var march in Instance._activeMarches)
        {
            march.Value.Tracking = false;
        }

        foreach (var march in Instance._activeEnemyMarches)
        {
            march.Value.Tracking = false;
        }
    }

    /// <summary>
    /// Needs `Instance` to be set and a current city to exist.
    /// </summary>
    public static bool IsSelfKingdom()
    {
        return Instance.CurrentKingdomId == CoreBase.Game.User.CurrentCity.KingdomId;
    }

    /// <summary>
    /// Works out the target kingdom and location, then starts `ShowLocationCoroutine`. If the view
    /// is not in the hierarchy or the game has not started, it only closes the change-screen
    /// animation.
    /// </summary>
    private void ShowLocationInternal(Point p, Vector3 offset = default(Vector3))
    {
        // With auto-hide on and the user not having pressed fullscreen, panels are hidden as a
        // forced fullscreen and come back after the reset delay.
        if (AutomaticPanelHide && !Ngui.gui.UpPanel.FullscreenBtnClicked)
        {
            _forcedFullscreen = true;
            ResetFullscreen(true, false);
        }

        if (!base.gameObject.activeInHierarchy || !CoreBase.Game.IsStarted)
        {
            StartCoroutine(this.HideCloudsCoroutine());
            return;
        }

        // A null point falls back to the user's current city. The local-kingdom id maps to the
        // city's kingdom. The invalidated id maps to the current kingdom, or to the city's kingdom
        // when no kingdom is valid yet.
        TargetLocationPoint = p == null ? CoreBase.Game.User.CurrentCity.Point : p;
        TargetLocationPointOffset = offset;
        if (TargetLocationPoint.Z == KingdomManager.LocalKindomId)
        {
            TargetLocationPoint.Z = CoreBase.Game.User.CurrentCity.KingdomId;
        }
        if (TargetLocationPoint.Z == KingdomManager.InvalidatedKindomId)
        {
            TargetLocationPoint.Z = CurrentKingdomId != KingdomManager.InvalidatedKindomId
                ? CurrentKingdomId
                : CoreBase.Game.User.CurrentCity.KingdomId;
        }

        // The shadow object is shown only while the target lies outside the user's own kingdom.
        if (shadow != null)
        {
            shadow.SetActive(TargetLocationPoint.Z != CoreBase.Game.User.CurrentCity.KingdomId);
        }

        StartCoroutine(ShowLocationCoroutine());
    }

    /// <summary>
    /// Switches kingdom if needed, clamps the target, converts it to `Offset` plus camera fraction,
    /// raises `PositionChanged` and forces a rebuild. It closes the change-screen animation at the
    /// end, and also on an early stop during preloading.
    /// </summary>
    private IEnumerator ShowLocationCoroutine()
    {
        if (TargetLocationPoint.Z == KingdomManager.LocalKindomId)
        {
            TargetLocationPoint.Z = CoreBase.Game.User.CurrentCity.KingdomId;
        }
        if (TargetLocationPoint.Z == KingdomManager.InvalidatedKindomId)
        {
            TargetLocationPoint.Z = CurrentKingdomId != KingdomManager.InvalidatedKindomId
                ? CurrentKingdomId
                : CoreBase.Game.User.CurrentCity.KingdomId;
        }

        // A change-screen state above zero forces the kingdom setup to run again even for the same
        // kingdom id.
        if ((TargetLocationPoint.Z != CurrentKingdomId) || (Ngui.gui.Common.ChangeScreenState > 0))
        {
            CurrentKingdomId = TargetLocationPoint.Z;
            CurrentKingdom = CoreBase.Game.KingdomManager.KingdomsById[CurrentKingdomId].Point;
			if (KingdomChanged != null) 
			{
				KingdomChanged(CurrentKingdomId);
			}
            // The transition animation plays only if no change-screen animation is already
            // running.
            if (Ngui.gui.Common.ChangeScreenState == 0)
            {
                yield return ViewSwitcher.Instance.ShowChangeScreenAnimation();
            }

            // Preload steps are yielded one by one, so the game can stop partway. In that case the
            // coroutine closes the animation and ends without showing anything.
            var enumerator = Helper.EnumerateRecursively(KingdomHelper.PreloadResources());
            while (enumerator.MoveNext())
            {
                if (!CoreBase.Game.IsStarted)
                {
                    StartCoroutine(this.HideCloudsCoroutine());
                    yield break;
                }
                yield return enumerator.Current;
            }
            CurrentKingdomSkin = KingdomHelper.GetKingdom(CurrentKingdomId);
        }

        // Location X is clamped to 0 to 511 and Y to 0 to 1023 before the conversion.
        if (TargetLocationPoint.X < 0)
        {
            TargetLocationPoint.X = 0;
        }
        else if (TargetLocationPoint.X > 511)
        {
            TargetLocationPoint.X = 511;
        }
        if (TargetLocationPoint.Y < 0)
        {
            TargetLocationPoint.Y = 0;
        }
        else if (TargetLocationPoint.Y > 1023)
        {
            TargetLocationPoint.Y = 1023;
        }

        // Even rows are shifted half a location right, matching the staggered layout used by
        // `GetCoords` and the tutorial pan.
        var p = new Vector2(TargetLocationPoint.X + TargetLocationPointOffset.x, TargetLocationPoint.Y + TargetLocationPointOffset.y);
        if (TargetLocationPoint.Y%2 == 0)
        {
            p.x += 0.5f;
        }

        // Target (10, 20) with no offset gives p = (10.5, 20) and `Offset` = (2.625, 2.5). The
        // camera fraction is then (2.5 / 4, -(4 / 8)) = (0.625, -0.5).
        Offset.x = p.x/4;
        Offset.y = p.y/8;

        Vector2 offsetDelta = new Vector2(((p.x%4))/4, -((p.y%8)/8));
        CameraHelper.Instance.SetPosition(offsetDelta);

		if (PositionChanged != null)
		{
			PositionChanged(TargetLocationPoint);
		}

        UpdateCameraPoints(true);

        StartCoroutine(this.HideCloudsCoroutine());
    }

    private IEnumerator HideCloudsCoroutine()
    {
        yield return ViewSwitcher.Instance.CloseChangeScreenAnimation();
    }

    /// <summary>
    /// Handles a tap. A hit on a march view toggles its tracking. Any other tap is mapped through
    /// the map plane to a block and a cell, and the location in that cell gets `OnClick`.
    /// </summary>
    private void InputControllerClickEvent(Vector3 position)
    {
        ResetFullscreen(false, false);
        currentCameraLookAtSpeed = Vector3.zero;

        var ray = Camera.main.ScreenPointToRay(position);
        RaycastHit hitinfo;
        if (Physics.Raycast(ray, out hitinfo))
        {
            if (hitinfo.rigidbody != null)
            {
                var mv = hitinfo.rigidbody.GetComponent<MarchView>();
                if (mv != null)
                {
                    // Tracking is exclusive among own marches. Every other own march is switched
                    // off before the tapped one is toggled.
                    foreach (var march in _activeMarches)
                    {
                        if (march.Value == mv) continue;
                        march.Value.Tracking = false;
                    }
                    mv.Tracking = !mv.Tracking;
                    return;
                }
            }
        }

        float hitdist = 0.0f;

        // The ray is reused for the map plane when the physics raycast found no march.
        if (plane.Raycast(ray, out hitdist))
        {
            var hitpoint = ray.GetPoint(hitdist);
            hitpoint.y = -hitpoint.y;

            // The fractional part of the hit within its block, scaled by 8, gives the cell
            // coordinates used for the staggered layout.
            var cellX = (hitpoint.x - Mathf.Floor(hitpoint.x))*8;
            var cellY = (hitpoint.y - Mathf.Floor(hitpoint.y))*8;

            var block = Vector2.zero;

            // Worked example: cellX 3 and cellY 1 give block (2.83 / 1.414, 1.41 / 1.414) = (2, 1)
            // after flooring. Then hit.y = floor(2 - 1) = 1 and hit.x = floor(0.5 + 1 + 0.5) = 2,
            // which is cell (2, 1).
            block.x = 0.70710677f*cellX + 0.70710677f*cellY;

            block.y = 0.70710677f*cellX - 0.70710677f*cellY;

            block /= 1.414214f;

            block.x = Mathf.Floor(block.x);
            block.y = Mathf.Floor(block.y);

            var hit = Vector2.zero;

            hit.y = Mathf.Floor(block.x - block.y);
            hit.x = Mathf.Floor(block.y/2 + block.x/2 + (((int) hit.y%2) == 1 ? 0.5f : 0f));

            // A column past the block's last one moves to column 0 of the next block. A row past
            // the last row is handled the same way below.
            if (hit.x >= KingdomManager.X_COUNT_LOCATIONS)
            {
                hit.x = 0;
                hitpoint.x += 1;
            }

            hitpoint.x += Mathf.Floor(Offset.x);
            hitpoint.y += Mathf.Floor(Offset.y);

            if (hit.y >= KingdomManager.Y_COUNT_LOCATIONS)
            {
                hit.y = 0;
                hitpoint.y += 1;
            }

            // Taps outside the map's range are ignored.
            if ((hitpoint.x < 0) || (hitpoint.x > KingdomManager.CountLocations) || (hitpoint.y < 0) ||
                (hitpoint.y > KingdomManager.CountLocations))
            {
                return;
            }

            Point p = new Point(Mathf.FloorToInt(hitpoint.x), Mathf.FloorToInt(hitpoint.y), CurrentKingdomId);

            KingdomBlock block1 = null;
            _activeBlocks.TryGetValue(p, out block1);
            if (block1 == null)
            {
                return;
            }
            // The location whose config index matches the cell gets the click. A matching entry
            // with no location is passed over.
            for (int i = 0; i < block1.Config.Count; i++)
            {
                if (block1.Config[i].Index != hit)
                {
                    continue;
                }
                if (block1.Config[i].Location == null)
                {
                    continue;
                }
                block1.Config[i].Location.OnClick();
                break;
            }
        }
    }

    /// <summary>
    /// Sends a click to the alliance city wall location at a given point, if its block is on
    /// screen. Entries whose location is not of the wall type are passed over.
    /// </summary>
    private void CallClickOnAllianceCityLocation(Point point)
    {
        var p = new Point(point.X/KingdomManager.X_COUNT_LOCATIONS, point.Y/KingdomManager.Y_COUNT_LOCATIONS,
            CurrentKingdomId);
        var hit = new Vector2(point.X%KingdomManager.X_COUNT_LOCATIONS, point.Y%KingdomManager.Y_COUNT_LOCATIONS);
        KingdomBlock block;
        if (_activeBlocks.TryGetValue(p, out block))
        {
            for (int i = 0; i < block.Config.Count; i++)
            {
                if (block.Config[i].Index != hit || block.Config[i].Location == null ||
                    block.Config[i].Location.LocationData == null ||
                    block.Config[i].Location.LocationData.Type != LocationType.AllianceCityWall)
                {
                    continue;
                }
                block.Config[i].Location.OnClick();
                break;
            }
        }
    }

    /// <summary>
    /// Zoom is multiplicative. At 12 with delta 1.1 the result is 13.2. At 16 it stays clamped at
    /// 16, so nothing is updated. It is ignored during the tutorial pan.
    /// </summary>
    private void InputControllerZoomEvent(float delta)
    {
        if (this.currentTutorialCoroutine != null)
        {
            return;
        }

        var lastZoom = CurrentZoom;
        CurrentZoom = Mathf.Clamp(CurrentZoom*delta, MinimumZoom, MaximumZoom);
        if (CurrentZoom != lastZoom)
        {
            CameraHelper.Instance.CameraDistance = CurrentZoom;
            UpdateCameraPoints(false);
        }
    }

    /// <summary>
    /// Ends a drag by hiding the grid and starting the delayed fullscreen reset. If the drag began
    /// during a forced fullscreen, the forced flag is restored first so the reset brings the panels
    /// back.
    /// </summary>
    private void InputControllerDragEndEvent()
    {
        if (_dragEndClicked)
        {
            _dragEndClicked = false;
            _forcedFullscreen = true;
        }
        ResetFullscreen(true, false);
        Grid.Hide(false);
    }

    /// <summary>
    /// Starts a drag by stopping march tracking, saving whether fullscreen was forced, clearing
    /// that flag and showing the grid. The reset call here only stops a pending reset timer.
    /// </summary>
    private void InputControllerDragStartEvent()
    {
        ToggleOffMarchTracking();

        if (_forcedFullscreen)
        {
            _dragEndClicked = true;
        }
        _forcedFullscreen = false;
        ResetFullscreen(false, false);
        Grid.Show();
    }

    /// <summary>
    /// Moves `Offset` by the scroll delta, with X subtracted and Y added, clamped to the map.
    /// Nothing moves during the tutorial pan or while any own or enemy march is tracked.
    /// </summary>
    private void InputControllerScrollEvent(Vector3 delta, Vector3 pixelDelta)
    {
        if (this.currentTutorialCoroutine != null)
        {
            return;
        }

        foreach (var march in this._activeMarches)
        {
            if (march.Value.Tracking)
            {
                return;
            }
        }
        foreach (var march in this._activeEnemyMarches)
        {
            if (march.Value.Tracking)
            {
                return;
            }
        }
        _offsetScroll.x += delta.x;
        _offsetScroll.y += delta.y;

        // Once the built-up scroll passes 0.375 horizontally or 0.5 vertically, the panels
        // auto-hide as a forced fullscreen, provided auto-hide is on and fullscreen is not already
        // active.
        if ((Math.Abs(_offsetScroll.x) >= ScrollCeilsOffsetX/4) || (Math.Abs(_offsetScroll.y) >= ScrollCeilsOffsetY/4))
        {
            if (!Ngui.gui.UpPanel.IsFullscreen && AutomaticPanelHide)
            {
                _forcedFullscreen = true;
                Ngui.gui.UpPanel.TurnFullscreenOnOff(false, false, false, true);
            }
        }

        Vector3 offset = this.Offset;
        offset.x -= delta.x;
        offset.y += delta.y;

        if (offset.x < 0)
        {
            offset.x = 0;
        }
        else if (offset.x > KingdomManager.CountLocations)
        {
            offset.x = KingdomManager.CountLocations;
        }

        if (offset.y < 0)
        {
            offset.y = 0;
        }
        else if (offset.y > KingdomManager.CountLocations)
        {
            offset.y = KingdomManager.CountLocations;
        }

        // Called before `Offset` is assigned so it can compare old and new values.
        CheckPositionChanged(offset);

        if (Mathf.FloorToInt(this.Offset.x) != Mathf.FloorToInt(offset.x) ||
            Mathf.FloorToInt(this.Offset.y) != Mathf.FloorToInt(offset.y))
        {
            this.Offset = offset;
            UpdateCameraPoints(true);
        }

        // Assigned again after the rebuild branch, so both paths end with the new offset.
        this.Offset = offset;

        Vector3 offsetDelta = this.Offset;
        offsetDelta.x %= 1;
        offsetDelta.y %= 1;

        offsetDelta.y = -offsetDelta.y;

        CameraHelper.Instance.SetPosition(offsetDelta);
    }

    /// <summary>
    /// Raises `PositionChanged` when the whole location index under the view changes. `Offset` is
    /// scaled back to locations with X_COUNT_LOCATIONS and Y_COUNT_LOCATIONS.
    /// </summary>
    private void CheckPositionChanged(Vector3 newOffset)
    {
        Vector3 oldP = this.Offset;
        Vector3 newP = newOffset;

        oldP.x *= KingdomManager.X_COUNT_LOCATIONS;
        newP.x *= KingdomManager.X_COUNT_LOCATIONS;
        oldP.y *= KingdomManager.Y_COUNT_LOCATIONS;
        newP.y *= KingdomManager.Y_COUNT_LOCATIONS;

        if (Mathf.FloorToInt(oldP.x) != Mathf.FloorToInt(newP.x) ||
            Mathf.FloorToInt(oldP.y) != Mathf.FloorToInt(newP.y))
        {
			if (PositionChanged != null) 
			{
				// The reported point carries kingdom id 0 and not the current kingdom.
				PositionChanged (new Point(Mathf.FloorToInt(newP.x), Mathf.FloorToInt(newP.y), 0));
			}
        }
    }

    /// <summary>
    /// Add replaces the whole enemy march set with the given list. Update reinitialises only views
    /// that already exist. Remove releases the listed views, and unknown ids are skipped.
    /// </summary>
    private void MarchManager_EnemyMarchesChanged(UpdateTypes type, List<EnemyMarchData> data)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                RebuildEnemyMarches(data);
                break;
            case UpdateTypes.Update:
                foreach (var march in data)
                {
                    MarchView mv = null;
                    if (!_activeEnemyMarches.TryGetValue(march.Id, out mv))
                    {
                        continue;
                    }
                    mv.Init(march.GetViewData());
                }
                break;
            case UpdateTypes.Remove:
                foreach (var mId in data)
                {
                    MarchView mv = null;
                    if (!_activeEnemyMarches.TryGetValue(mId.Id, out mv))
                    {
                        continue;
                    }
                    _activeEnemyMarches.Remove(mId.Id);
                    RemoveMarchView(mv);
                }
                break;
        }
    }

    /// <summary>
    /// Moves each enemy march view to its kingdom's offset from the current kingdom, 512 units per
    /// kingdom step, after the current kingdom changes.
    /// </summary>
    private void UpdateEnemyMarchesPosition()
    {
        foreach (var kvp in _activeEnemyMarches)
        {
            var marchPoint = CoreBase.Game.KingdomManager.KingdomsById[kvp.Value.marchData.KingdomId].Point;
            kvp.Value.transform.localPosition = new Vector3((marchPoint.X - CurrentKingdom.X)*512, (marchPoint.Y - CurrentKingdom.Y)*512);
        }
    }

    /// <summary>
    /// Releases views for ids missing from `data`, then adds or updates views for the others.
    /// Without a watchtower of level 3 or higher, an attack march is shown only when it ends at one
    /// of the user's cities.
    /// </summary>
    private void RebuildEnemyMarches(List<EnemyMarchData> data)
    {
        var oldMarchViews = new HashSet<string>(_activeEnemyMarches.Keys);
        foreach (var em in data)
        {
            oldMarchViews.Remove(em.Id);
        }

        // Stale views are released before new ones are taken, so the pool can hand them out again
        // in the same pass.
        foreach (var mId in oldMarchViews)
        {
            RemoveMarchView(_activeEnemyMarches[mId]);
            _activeEnemyMarches.Remove(mId);
        }

        // `buildingData` is null when the user has no watchtower, and the check then counts as no
        // watchtower.
        var buildingData = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, 0);
        var hasWatchtower = (buildingData != null) && (buildingData.Level >= 3);

        foreach (var em in data)
        {
            if (!hasWatchtower && em.Type == MarchType.Attack)
            {
                bool ignore = true;
                foreach (var c in CoreBase.Game.User.Cities)
                {
                    if (c.Value.Point == em.EndPoint)
                    {
                        ignore = false;
                        break;
                    }
                }
                if (ignore)
                {
                    continue;
                }
            }
            MarchView mv = null;
            if (!_activeEnemyMarches.TryGetValue(em.Id, out mv))
            {
                mv = GetMarchView(em.GetViewData());
                var marchPoint = CoreBase.Game.KingdomManager.KingdomsById[em.KingdomId].Point;
                mv.transform.localScale = Vector3.one;
                mv.transform.localPosition = new Vector3(
                    (marchPoint.X - CurrentKingdom.X)*512,
                    (marchPoint.Y - CurrentKingdom.Y)*512);

                _activeEnemyMarches.Add(em.Id, mv);
            }
            mv.Init(em.GetViewData());
        }
    }

    /// <summary>
    /// Moves the view to a city's new position, but only while the view exists and is active.
    /// </summary>
    private void City_CityPositionChanged(int v1, Point v2)
    {
        if (this == null || !gameObject.activeSelf)
        {
            return;
        }

        ShowLocationInternal(v2);
    }

    /// <summary>
    /// Gives `sender` a skin prefab for `path`. A cached skin is returned at once. Otherwise the
    /// sender is queued, and a load starts only if none is running for that path, so many locations
    /// share one load.
    /// </summary>
    public void RequestSkin(KingdomLocation sender, string path)
    {
        PreparedSkinInfo skin = null;
        if (KingdomView_v2.preparedSkins.TryGetValue(path, out skin))
        {
            sender.SkinLoadedCallback(skin.SkinObject, skin.ModelPath);
            return;
        }

        // The copied string is the key used in both `skinWaiters` and `loadingSkins`.
        var key = string.Copy(path);
        List<KingdomLocation> waiters = null;
        if (!KingdomView_v2.skinWaiters.TryGetValue(key, out waiters))
        {
            waiters = new List<KingdomLocation>();
            KingdomView_v2.skinWaiters.Add(key, waiters);
        }
        waiters.Add(sender);

        if (!KingdomView_v2.loadingSkins.Contains(key))
        {
            LoadSkin(key);
        }
    }

    /// <summary>
    /// Loads a skin prefab by path. The loading bar is incremented before the load and decremented
    /// in the callback. Empty paths are ignored. A missing prefab is replaced by the red cube from
    /// Resources, so waiters still receive an object.
    /// </summary>
    private void LoadSkin(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }

        Ngui.gui.KingdomMapLoadingBar.Inc();
        
        loadingSkins.Add(path);
        var loader = Bundles.Prefabs;
        var waiter = new LoadWaiter<GameObject>();
        waiter.Preload = false;
        waiter.sender = this;
        waiter.Callback = (go) =>
        {
            Ngui.gui.KingdomMapLoadingBar.Dec();
            // If the view was destroyed before the asset arrived, the callback stops after the
            // loading bar is updated.
            if (this == null)
            {
                return;
            }

            // If the view was hidden before the asset arrived, the asset is unloaded straight
            // away. The path is then removed from loadingSkins, so the next request starts a
            // new load.
            if (!this.gameObject.activeSelf)
            {
                //Ассет не будет отображаться, сразу выгружаем
                if (!Game.ClosingGame)
                {
                    Bundles.Prefabs.UnloadAsset(path, UnloadType.Immediately);
                }
                loadingSkins.Remove(path);
                return;
            }

            // The fallback object is cached under the requested path like a real skin.
            if (go == null)
            {
                go = Resources.Load<GameObject>("ViewPrefabs/GlobalMap/red_cube");
            }

            ProcessSkin(go, path);
            loadingSkins.Remove(path);
        };
        loader.Load(waiter, path, false, 1);
    }

    /// <summary>
    /// Keeps the map loading bar in step with one server command. A Started notice increments it
    /// and any other notice type decrements it.
    /// </summary>
    private void ClientMessageWaitingHandler(string cmd, CommandWaitingType type, int v3)
    {
        if (cmd != "act.kns")
        {
            return;
        }

        if (type == CommandWaitingType.Started)
        {
            Ngui.gui.KingdomMapLoadingBar.Inc();
        }
        else
        {
            Ngui.gui.KingdomMapLoadingBar.Dec();
        }
        
    }

    /// <summary>
    /// Adjusts shadow materials on a loaded prefab, caches it under its path and calls back every
    /// queued location. A null object is still cached and passed to the waiters.
    /// </summary>
    private static void ProcessSkin(GameObject go, string path)
    {
        var tempObjects = new List<UnityEngine.Object>();
        if (go != null)
        {
            var renderers = go.GetComponentsInChildren<Renderer>(true);
            foreach (var renderer in renderers)
            {
                if (renderer.sharedMaterial == null || renderer.sharedMaterial.shader == null)
                {
                    continue;
                }

                // Shaders whose name contains "shadow" get render queue 1500. The change is made
                // on the shared material, so every renderer using that material is affected.
                if (renderer.sharedMaterial.shader.name.ToLower().Contains("shadow"))
                {
                    renderer.sharedMaterial.renderQueue = 1500;
                }
            }
        }

        PreparedSkinInfo skin = new PreparedSkinInfo();
        skin.SkinObject = go;
        skin.ModelPath = path;
        skin.TempObjects = tempObjects;
        // Caching before notifying means a waiter that asks for the skin again during its callback
        // gets it straight away.
        KingdomView_v2.preparedSkins.Add(path, skin);

        //waiters
        List<KingdomLocation> waiters = null;
        if (KingdomView_v2.skinWaiters.TryGetValue(path, out waiters))
        {
            foreach (var waiter in waiters)
            {
                if (waiter == null)
                {
                    continue;
                }
                waiter.SkinLoadedCallback(go, path);
            }
            // The waiter list is emptied but stays in the dictionary, so a later request for the
            // path adds to the same list.
            waiters.Clear();
        }
    }

    /// <summary>
    /// Rebuilds a renderer's material with the shader looked up again by name, copies the old
    /// properties into it and sets the render queue when `renderQueue` is positive. It returns the
    /// new material, or null when there is no renderer or material, or when the shader cannot be
    /// found.
    /// </summary>
    private static Material RefreshMaterialOnGO(GameObject go, int renderQueue)
    {
        if (go != null &&
            go.GetComponent<Renderer>() != null &&
            go.GetComponent<Renderer>().sharedMaterial != null)
        {
            var inputShader = go.GetComponent<Renderer>().sharedMaterial.shader;
            var shader = Shader.Find(inputShader.name);
            if (shader == null)
            {
                CoreBase.LogError("Missing shader " + inputShader.name + " on game object: " + go.name);
                return null;
            }
            var newMat = new Material(shader);
            newMat.CopyPropertiesFromMaterial(go.GetComponent<Renderer>().sharedMaterial);
            if (renderQueue > 0)
            {
                newMat.renderQueue = renderQueue;
            }
            go.GetComponent<Renderer>().sharedMaterial = newMat;
            return newMat;
        }
        return null;
    }

    /// <summary>
    /// Switches the view on or off. A call with the current state does nothing, which also stops
    /// event handlers from being subscribed twice. Activation wires the events and shows the
    /// target, and deactivation unwires them and frees blocks and marches.
    /// </summary>
    public override System.Collections.IEnumerator ChangeActiveState(bool activate)
    {
        // Only the handle is dropped here, so zoom and scroll stop being blocked by a tutorial
        // pan.
        currentTutorialCoroutine = null;
        if (Active == activate)
        {
            yield break;
        }

        Active = activate;
        if (!Active)
        {
			// Sector subscriptions are dropped on the server side before the map is torn down.
			CoreBase.Game.KingdomManager.UnSubscribeSectors();
        }

        this.gameObject.SetActive(activate);

        if (shadow != null)
        {
            shadow.SetActive(false);
        }

        if (fogPanel != null)
        {
            fogPanel.gameObject.SetActive(Active);
        }
        
        if (LightObject != null)
        {
            LightObject.gameObject.SetActive(Active);
        }

        if (Active)
        {
            SetActiveState();
        }
        else
        {
            SetInactiveState();
        }
    }

    /// <summary>
    /// Prepares pools and the camera and subscribes to input, city, kingdom, march and
    /// server-waiting events. Every subscription here has a matching unsubscription in
    /// `SetInactiveState`.
    /// </summary>
    protected virtual void SetActiveState()
    {
        KingdomHelper.ClearCache();

        LocationUIController.Panel.gameObject.SetActive(true);
        if (CoreBase.Params.UnloadGlobalMap && _marchesPool != null)
        {
            _marchesPool.Prepare(MARCH_POOL_SIZE);
        }

        CameraHelper.Instance.SetPosition(Vector2.zero);
        CameraHelper.Instance.CameraDistance = CurrentZoom;

        if (_inputController != null)
        {
            _inputController.ScrollEvent += InputControllerScrollEvent;
            _inputController.ZoomEvent += InputControllerZoomEvent;
            _inputController.ClickEvent += InputControllerClickEvent;
            _inputController.DragStartEvent += InputControllerDragStartEvent;
            _inputController.DragEndEvent += InputControllerDragEndEvent;
        }

        CoreBase.Server.City.CityPositionChanged += City_CityPositionChanged;

		CoreBase.Game.KingdomManager.LocationsReceived += OnLocationsReceived;
		CoreBase.Game.KingdomManager.LocationReceived += OnLocationReceived;
		CoreBase.Game.KingdomManager.SectorReceived += OnSectorReceived;
		CoreBase.Game.KingdomManager.AllianceCityWallSectorReceived += OnAllianceCityWallSectorReceived;
		CoreBase.Game.KingdomManager.AllianceCityWallLocationsReceived += OnAllianceCityWallLocationsReceived;
		CoreBase.Game.MarchManager.QueueChanged += MarchManager_QueueChanged;
		CoreBase.Game.MarchManager.EnemyMarchesChanged += MarchManager_EnemyMarchesChanged;

        Server.BasePlugin.Waiting += ClientMessageWaitingHandler;

        // Runs last, because showing the target builds blocks that the events subscribed above
        // will fill.
        UpdateCameraSettings();
    }

    /// <summary>
    /// Undoes `SetActiveState`. It stops pending work, unsubscribes every handler, empties the
    /// visible rect, clears and destroys all blocks and returns march views to the pool. With
    /// `UnloadGlobalMap` set it also empties the pool and the block, atlas, kingdom and manager
    /// caches.
    /// </summary>
    protected virtual void SetInactiveState()
    {
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
        }
        _coroutine = null;
        // Deactivating the GameObject stops its coroutines in Unity, so this handle is only
        // nulled. That lets the next decor request schedule a new pass.
        _delayedDecorUpdate = null;

        Ngui.gui.KingdomMapLoadingBar.Reset();

        if (_inputController != null)
        {
            _inputController.ScrollEvent -= InputControllerScrollEvent;
            _inputController.ZoomEvent -= InputControllerZoomEvent;
            _inputController.ClickEvent -= InputControllerClickEvent;
            _inputController.DragStartEvent -= InputControllerDragStartEvent;
            _inputController.DragEndEvent -= InputControllerDragEndEvent;
        }

        CoreBase.Server.City.CityPositionChanged -= City_CityPositionChanged;


		CoreBase.Game.KingdomManager.SectorReceived -= OnSectorReceived;
		CoreBase.Game.KingdomManager.LocationsReceived -= OnLocationsReceived;
		CoreBase.Game.KingdomManager.LocationReceived -= OnLocationReceived;
		CoreBase.Game.KingdomManager.AllianceCityWallSectorReceived -= OnAllianceCityWallSectorReceived;
		CoreBase.Game.KingdomManager.AllianceCityWallLocationsReceived -= OnAllianceCityWallLocationsReceived;
		CoreBase.Game.MarchManager.QueueChanged -= MarchManager_QueueChanged;
		CoreBase.Game.MarchManager.EnemyMarchesChanged -= MarchManager_EnemyMarchesChanged;

        Server.BasePlugin.Waiting -= ClientMessageWaitingHandler;

        VisibleRect.xMin = float.PositiveInfinity;
        VisibleRect.xMax = float.NegativeInfinity;
        VisibleRect.yMin = float.PositiveInfinity;
        VisibleRect.yMax = float.NegativeInfinity;

        // All blocks are cleared before `KingdomLocation.Clear` and only then destroyed.
        foreach (var b in _activeBlocks)
        {
            b.Value.Clear();
        }
        foreach (var b in _blocksPool)
        {
            b.Clear();
        }
        KingdomLocation.Clear();

        foreach (var b in _blocksPool)
        {
            Destroy(b.gameObject);
        }

        foreach (var b in _activeBlocks)
        {
            Destroy(b.Value.gameObject);
        }
        _blocksPool.Clear();
        _activeBlocks.Clear();

        // March views go back to the pool even when the pool is cleared right after, because
        // `Clear` disposes the views it holds.
        foreach (var mv in _activeMarches)
        {
            _marchesPool.Push(mv.Value);
        }
        _activeMarches.Clear();

        foreach (var mv in _activeEnemyMarches)
        {
            _marchesPool.Push(mv.Value);
        }
        _activeEnemyMarches.Clear();

        // Without `UnloadGlobalMap`, the pool and caches are kept for the next activation.
        if (!CoreBase.Params.UnloadGlobalMap)
        {
            return;
        }

        if (_marchesPool != null)
        {
            _marchesPool.Clear();
        }
        KingdomBlock.ClearCache();

        AtlasHelper.ClearCache();

        KingdomHelper.ClearCache();

        if (CoreBase.Game != null && CoreBase.Game.KingdomManager != null)
        {
            CoreBase.Game.KingdomManager.ClearCache();
        }
    }

    public override bool HideClouds
    {
        get { return false; }
    }

    /// <summary>
    /// Stops any pending reset timer. With `withTimer` it schedules `UpdateCoroutine` to reset
    /// after `AnimationResetDelay`. Otherwise it restores the panels when forced, or when this view
    /// had forced fullscreen, and clears that flag.
    /// </summary>
    private void ResetFullscreen(bool withTimer = false, bool forced = false)
    {
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
        }
        _coroutine = null;

        if (withTimer)
        {
            _coroutine = StartCoroutine(UpdateCoroutine());
        }
        else
        {
            if (_forcedFullscreen || forced)
            {
                _forcedFullscreen = false;
                Ngui.gui.UpPanel.TurnFullscreenOnOff(forced, true, false, false);
            }
        }
    }

    /// <summary>
    /// After the delay the scroll build-up is cleared and the reset runs without a timer.
    /// </summary>
    private IEnumerator UpdateCoroutine()
    {
        yield return new WaitForSeconds(AnimationResetDelay);
        _offsetScroll = Vector2.zero;
        ResetFullscreen(false, false);
    }

    /// <summary>
    /// When fullscreen is turned off elsewhere, the view no longer owns a forced fullscreen, so the
    /// flag is cleared before the reset.
    /// </summary>
    private void OutdoorFullscreenChangedHandler(bool isFullscreen, bool forced)
    {
        if (!isFullscreen)
        {
            _forcedFullscreen = false;
            ResetFullscreen(false, false);
        }
    }

    /// <summary>
    /// Four-int key with a cached hash. Each setter marks the hash stale, and it is recomputed on
    /// the next hash or equality check. Changing a field of a key already stored in a dictionary
    /// changes its hash.
    /// </summary>
    public class Point4
    {
        private int _x;
        private int _y;
        private int _z;
        private int _w;
        /// <summary>
        /// True when `_hash` no longer matches the fields. The empty constructor leaves it false
        /// with `_hash` at 0, which fits all-zero fields.
        /// </summary>
        private bool _calcHash;
        private int _hash;

        public Point4()
        {
        }

        /// <summary>
        /// Copies the cached hash and its stale flag along with the fields, so no recomputation is
        /// needed.
        /// </summary>
        public Point4(Point4 orig)
        {
            this._x = orig._x;
            this._y = orig._y;
            this._z = orig._z;
            this._w = orig._w;
            this._calcHash = orig._calcHash;
            this._hash = orig._hash;
        }

        public Point4(int x, int y, int z, int w)
        {
            this._x = x;
            this._y = y;
            this._z = z;
            this._w = w;
            _calcHash = true;
        }

        public int X
        {
            get { return _x; }
            set
            {
                _x = value;
                _calcHash = true;
            }
        }

        public int Y
        {
            get { return _y; }
            set
            {
                _y = value;
                _calcHash = true;
            }
        }

        public int Z
        {
            get { return _z; }
            set
            {
                _z = value;
                _calcHash = true;
            }
        }

        public int W
        {
            get { return _w; }
            set
            {
                _w = value;
                _calcHash = true;
            }
        }

        public override int GetHashCode()
        {
            if (this._calcHash)
            {
                CalcHash();
            }
            return this._hash;
        }

        private void CalcHash()
        {
            this._calcHash = false;
            // Shifts pack the fields into separate bits while each stays small: (1, 2, 3, 4) gives
            // 262144 ^ 8192 ^ 192 ^ 4 = 270532. Larger values overlap and can collide.
            this._hash = (_x << 18) ^ (_y << 12) ^ (_z << 6) ^ _w;
        }

        /// <summary>
        /// Compares hashes first as a quick filter, then all four fields. Objects that are not a
        /// `Point4` are never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            Point4 l = obj as Point4;
            if (l == null)
            {
                return false;
            }
            if (_calcHash)
            {
                CalcHash();
            }
            return _hash == l.GetHashCode()
                ? _x == l._x && _y == l._y && _z == l._z && _w == l._w
                : false;
        }

        public override string ToString()
        {
            return "{" + _x + "," + _y + "," + _z + "," + _w + "}";
        }
    }
}
