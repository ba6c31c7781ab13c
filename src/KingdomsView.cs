/*
 * Shows the kingdoms map and drives its orthographic camera from the input controller's click,
 * zoom and scroll events, and places each kingdom on the map from its grid point. Camera moves
 * pass through CalcCameraPosition, which keeps the visible area inside
 * MinimumPosition..MaximumPosition. CameraHelper is then updated, and CheckPositionChanged tells
 * PositionChanged listeners. A double click starts a coroutine that animates zoom and position,
 * and every later click, zoom, scroll or LookAtKingdom stops it first so two movements never
 * compete. ChangeActiveState switches the view on or off; going inactive detaches the handlers,
 * destroys spawned background sprites and clears texture caches. A competition arrow can also be
 * drawn between the player's kingdom and the enemy kingdom.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Data;

public partial class KingdomsView : MapView {

	/// <summary>
	/// Lower corner of the world area the camera may show. It is static, so it is shared by all
	/// instances and kept while the view is inactive.
	/// </summary>
	static Vector3 MinimumPosition = Vector3.zero;

	static Vector3	MaximumPosition = Vector3.zero;

	public float MinimumZoom;
	public float MaximumZoom;
	/// <summary>
	/// Static, so the camera position survives deactivation and reactivation; every camera path
	/// reads and writes it.
	/// </summary>
	static Vector3 currentCameraPosition = Vector3.zero;

	/// <summary>
	/// Position last reported through PositionChanged, used by CheckPositionChanged as the
	/// reference for the 0.05 threshold.
	/// </summary>
	static Vector3 previousCameraPosition = Vector3.zero;

	public delegate void	PositionChangedDelegate(Vector3 position);

	public event PositionChangedDelegate	PositionChanged;

	/// <summary>
	/// Orthographic size in use, kept between MinimumZoom and MaximumZoom by the zoom handler and
	/// the zoom coroutine.
	/// </summary>
	float currentCameraZoom;

    InputController_v2 _inputController;

	/// <summary>
	/// True while the zoom is in the lower half of its range, meaning more zoomed in; set by
	/// SetZoom and reset by RestoreCameraPosition.
	/// </summary>
	public bool AdditionalInfovisible;

	#region const
	public const int 		SPRITE_LEFT = 0;
	public const int 		SPRITE_LEFT_2 = 9;

	public const int 		SPRITE_RIGHT = 1;
	public const int 		SPRITE_RIGHT_2 = 10;

	public const int 		SPRITE_BOTTOM = 2;
	public const int 		SPRITE_BOTTOM_2 = 11;

	public const int 		SPRITE_TOP = 3;
	public const int 		SPRITE_TOP_2 = 12;

	public const int		SPRITE_TOP_RIGHT = 4;

	public const int 		SPRITE_TOP_LEFT = 5;

	public const int 		SPRITE_BOTTOM_LEFT = 6;

	public const int 		SPRITE_BOTTOM_RIGHT = 7;

	public const int 		SPRITE_MAIN_BACK = 8;
	#endregion const
	/// <summary>
	/// Pixel positions of the kingdom slots inside one 2048-pixel map tile, as 4 rows of 5. Rows
	/// count y downward, which CalcKingdomPosition flips.
	/// </summary>
	private static Vector3[][]	_new_offsets = new Vector3[][]
	{
		new Vector3[]
		{
			new Vector3(168, 232 ),
			new Vector3(811, 178 ),
			new Vector3(1130, 525 ),
			new Vector3(1383, 146 ),
			new Vector3(1666, 464 )
		},
		new Vector3[]
		{
			new Vector3(171, 808 ),
			new Vector3(529, 550 ),
			new Vector3(865, 825 ),
			new Vector3(1426, 886 ),
			new Vector3(1859, 765 )
		},
		new Vector3[]
		{
			new Vector3(543, 1154 ),
			new Vector3( 922,1490 ),
			new Vector3( 1104,1197 ),
			new Vector3( 1676,1140 ),
			new Vector3( 1959,1372 )
		},
		new Vector3[]
		{
			new Vector3(96, 1784 ),
			new Vector3(511, 1694),
			new Vector3(1104, 1820),
			new Vector3( 1440,1608 ),
			new Vector3( 1761,1876 )
		},
		

	};
	/// <summary>
	/// Maps a kingdom grid point to world units, where each map tile is one unit holding 5 by 4
	/// kingdoms. Example: X=7, Y=-1 gives pi=1, si=2, pj=-1, sj=3. The slot (1104,1820) becomes
	/// y=228, and the result is (1,1)+(0.539,0.111)-(0.5,0.5) = (1.039,0.611).
	/// </summary>
	private static Vector3		CalcKingdomPosition(Point kingdomData)
	{		
		// Integer division truncates toward zero, so a negative coordinate yields a negative
		// remainder; the checks below turn this into floor division.
		int pi = kingdomData.X / 5;
		int pj = kingdomData.Y / 4;
		int si = kingdomData.X % 5;
		int sj = kingdomData.Y % 4;
		if(si < 0)
		{
			pi--;
			si+=5;
		}
		if(sj  < 0)
		{
			pj--;
			sj+=4;
		}
		// Vector3 is a struct, so off is a copy and changing it leaves the table untouched.
		Vector3 off = _new_offsets[sj][si];
		// Flips the texture's downward y into world y pointing up.
		off.y = - off.y  + 2048f;
		// Subtracting half a unit centres the tile on its grid point. It also gives z = -0.5.
		return new Vector3(pi,-pj)+off/2048f - Vector3.one/2;
	}

	private static string[] _mapPaths = new string[]
	{
		"resources/kingdoms_map/1.unity3d",
		"resources/kingdoms_map/2.unity3d",
		"resources/kingdoms_map/3.unity3d",
		"resources/kingdoms_map/4.unity3d",
		"resources/kingdoms_map/5.unity3d",
		"resources/kingdoms_map/6.unity3d",
		"resources/kingdoms_map/7.unity3d",
		"resources/kingdoms_map/8.unity3d",
		"resources/kingdoms_map/9.unity3d",
		"resources/kingdoms_map/10.unity3d",
		"resources/kingdoms_map/11.unity3d",
		"resources/kingdoms_map/12.unity3d",
		"resources/kingdoms_map/13.unity3d"
	};

	public bool LoadMapFromCDN = false;

	public List<Sprite> BackSprites = new List<Sprite>();

	private List<GameObject> childs = new List<GameObject>();
	
	public GameObject KingdomsInfoPrefab;
	public GameObject KingdomsBackPrefab;

	public GameObject CompetitionsArrowEffectPrefab;

	private Vector3 _textureOffset = Vector3.zero;

	public Dictionary<string, Texture2D> preloadedTextures = new Dictionary<string, Texture2D>();
	public Dictionary<string, Texture2D> preloadedMapTextures = new Dictionary<string, Texture2D>();

	private KingdomsCompetitionArrowEffect _arrowEffect;

	private static KingdomsView _instance = null;
	public static KingdomsView Instance { get { return _instance; } }
	
	/// <summary>
	/// Registers the singleton and starts halfway through the zoom range; for example, MinimumZoom
	/// 2 and MaximumZoom 10 give 6.
	/// </summary>
	public void Awake()
	{
		_instance = this;
		
		currentCameraZoom = MinimumZoom + (MaximumZoom - MinimumZoom) / 2;
	}

	/// <summary>
	/// The kingdoms view keeps the clouds, unlike the MapView default.
	/// </summary>
	public override bool HideClouds
	{
		get { return false; }
	}

	/// <summary>
	/// base.Init clears Active; the input controller is looked up once here and used by the
	/// handlers below.
	/// </summary>
	public override void Init()
	{
		base.Init();
        _inputController = FindObjectOfType<InputController_v2>();
	}


	float _lastClickTime = 0;

	Coroutine zoomCoroutine = null;
	/// <summary>
	/// Eases zoom and position together with SmoothDamp at a 0.3 s smoothing time. SetZoom
	/// re-clamps the position each frame, so the camera may stop short of targetPosition near the
	/// map edges.
	/// </summary>
	IEnumerator SwitchZoomCoroutine(bool toMin, Vector3 positionDiff)
	{
		Vector3 targetPosition = CameraHelper.Instance.position + positionDiff;

		float currentZoomSpeed = 0;
		Vector3 currentScrollSpeed = new Vector3(0, 0, 0);

		float time = 0; 

		float targetZoom = toMin ? MinimumZoom : MaximumZoom;

		// The loop ends on zoom alone; the final assignments below snap both zoom and position to
		// their targets.
		while (!Mathf.Approximately(currentCameraZoom, targetZoom))
		{
			yield return null;
			currentCameraZoom = Mathf.SmoothDamp(currentCameraZoom, targetZoom, ref currentZoomSpeed, .3f);
			currentCameraPosition = Vector3.SmoothDamp(currentCameraPosition, targetPosition, ref currentScrollSpeed, .3f);

			SetZoom();

			time += Time.deltaTime;
		}

		currentCameraZoom = targetZoom;
		currentCameraPosition = targetPosition;

		SetZoom();
	}
	
	/// <summary>
	/// A click on an InteractiveMapObject goes only to that object. Otherwise, two clicks within
	/// 0.3 s toggle the zoom and centre the camera on the clicked point.
	/// </summary>
	void InputControllerClickEvent(Vector3 position)
    {
        if (!Active)
        {
            return;
        }

		if (zoomCoroutine != null)
			StopCoroutine(zoomCoroutine);

        InteractiveMapObject foundObject = null;
		Vector3 worldPosition = Camera.main.ScreenToWorldPoint(position);
        // A circle of radius float.Epsilon tests just the clicked point.
        var collider = Physics2D.OverlapCircle(worldPosition, float.Epsilon);
        if (collider != null)
        {
            foundObject = collider.GetComponentInParent<InteractiveMapObject>();
            if (foundObject != null)
            {
                foundObject.OnClick();
                // Returning here skips the update of _lastClickTime, so clicking an object never
                // counts toward a double click.
                return;
            }
        }

		if (Time.time - _lastClickTime < 0.3)
		{
			// If the zoom is above 80% of MaximumZoom it animates to MinimumZoom; otherwise it
			// goes to MaximumZoom. With a maximum of 10, a zoom of 9 goes to the minimum.
			zoomCoroutine = StartCoroutine(SwitchZoomCoroutine(currentCameraZoom > MaximumZoom * .8f, worldPosition - CameraHelper.Instance.position));
		}

		_lastClickTime = Time.time;
	}

    /// <summary>
    /// delta is a factor on the orthographic size: 1.1 makes the view 10% larger, which zooms out,
    /// and the clamp keeps it within range.
    /// </summary>
    void InputControllerZoomEvent(float delta)
    {
        if (!Active)
			return;

		if (zoomCoroutine != null)
			StopCoroutine(zoomCoroutine);

        currentCameraZoom = Mathf.Clamp(currentCameraZoom * delta, MinimumZoom, MaximumZoom);

        SetZoom();
    }

    /// <summary>
    /// Applies currentCameraZoom. The position is clamped again afterwards because a larger view
    /// needs more room from the map edges.
    /// </summary>
    void SetZoom()
	{
        AdditionalInfovisible = currentCameraZoom - MinimumZoom < (MaximumZoom - MinimumZoom) / 2f;

        CameraHelper.Instance.OrthographicSize = currentCameraZoom;

        currentCameraPosition = CalcCameraPosition(currentCameraPosition);
		CameraHelper.Instance.SetPosition(currentCameraPosition);
		CheckPositionChanged();
	}

	/// <summary>
	/// The parameter hides the static field, and because it is a struct copy the field changes only
	/// through the return value. Clamping each axis by the half-extents keeps the view inside the
	/// bounds. At zoom 5 on a 1920x1080 screen the half width is about 8.89, so x lies between
	/// MinimumPosition.x+8.89 and MaximumPosition.x-8.89. z has zero extent.
	/// </summary>
	private Vector3 CalcCameraPosition( Vector3 currentCameraPosition)
	{
		float height = currentCameraZoom;
		float width = height * Screen.width / Screen.height;
		var bounds = new Vector3(width, height);
		for(int i=0;i<3;i++)
		{
			currentCameraPosition[i]=Mathf.Clamp(currentCameraPosition[i], MinimumPosition[i] + bounds[i], MaximumPosition[i] - bounds[i]);
		}
		return currentCameraPosition;
	}
	
	void InputControllerScrollEvent(Vector3 delta, Vector3 pixelDelta)
	{
		if (!Active)
			return;

		if (zoomCoroutine != null)
			StopCoroutine(zoomCoroutine);

		// The scroll delta is subtracted from the camera position, then clamped.
		currentCameraPosition = CalcCameraPosition(currentCameraPosition - delta);
		CameraHelper.Instance.SetPosition(currentCameraPosition);
		CheckPositionChanged();
	}

	/// <summary>
	/// Fires only when x or y has moved more than 0.05 since the last report. Small steps therefore
	/// add up until one crosses the threshold. With no subscribers the reference is left unchanged.
	/// </summary>
	private void CheckPositionChanged( )
	{
		if(PositionChanged!=null)
		{
			if(Mathf.Abs(previousCameraPosition.x-currentCameraPosition.x)>0.05f
			   || Mathf.Abs(previousCameraPosition.y-currentCameraPosition.y)>0.05f)
			{
				previousCameraPosition=currentCameraPosition;			
				PositionChanged(currentCameraPosition);
			}
		}
	}

	/// <summary>
	/// Centres on a kingdom without changing zoom; an unknown id does nothing.
	/// </summary>
	public void LookAtKingdom(int kingdomId)
	{
		if (zoomCoroutine != null)
			StopCoroutine(zoomCoroutine);

		if (!CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(kingdomId))
			return;		
		currentCameraPosition = CalcCameraPosition(CalcKingdomPosition(CoreBase.Game.KingdomManager.KingdomsById[kingdomId].Point));
		CameraHelper.Instance.SetPosition(currentCameraPosition);
		CheckPositionChanged();
	}

	/// <summary>
	/// Returns Vector3.zero for an unknown id.
	/// </summary>
	public Vector3 PositionOfKingdom(int kingdomId)
	{
		if (!CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(kingdomId))
			return Vector3.zero;

		return CalcKingdomPosition(CoreBase.Game.KingdomManager.KingdomsById[kingdomId].Point);
	}

	/// <summary>
	/// Resets the camera to an unrotated orthographic view at mid zoom with the extra info hidden.
	/// It centres on the kingdom of the user's current city only when game, kingdom manager, user
	/// and city are all present; otherwise the last static position is kept.
	/// </summary>
	private void RestoreCameraPosition()
	{
		if (CameraHelper.Instance == null)
			return;

		CameraHelper.Instance.SetAngle(0);
		CameraHelper.Instance.CameraDistance = 500;
		CameraHelper.Instance.SetOrthographic(true);

		currentCameraZoom = MinimumZoom + (MaximumZoom - MinimumZoom) / 2;
		CameraHelper.Instance.OrthographicSize = currentCameraZoom;
        AdditionalInfovisible = false;

		if (CoreBase.Game != null && CoreBase.Game.KingdomManager != null && CoreBase.Game.User != null && CoreBase.Game.User.CurrentCity != null)
			currentCameraPosition = CalcCameraPosition(CalcKingdomPosition(CoreBase.Game.KingdomManager.KingdomsById[CoreBase.Game.User.CurrentCity.KingdomId].Point));
			
		CameraHelper.Instance.SetPosition(currentCameraPosition);
		CheckPositionChanged();
    }

	/// <summary>
	/// Does nothing when the state is already the requested one. The GameObject is toggled before
	/// SetActiveState or SetInactiveState runs.
	/// </summary>
	public override IEnumerator ChangeActiveState(bool activate)
	{
		if (Active == activate)
			yield break;

		Active = activate;
		gameObject.SetActive(activate);

		if (activate)
		{
			SetActiveState();
			yield break;
		}
		
		SetInactiveState();
	}

	/// <summary>
	/// Keeps the competition arrow in step with the competition state. It instantiates the effect
	/// on demand while a competition is active and destroys it when the competition ends, when
	/// either kingdom is unknown, or when SetArrow reports failure.
	/// </summary>
	private void CompetitionsChanged()
	{
		if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive)
		{
			if (_arrowEffect == null)
			{
				// After a destroy, Unity's overloaded null check makes _arrowEffect compare as
				// null, so a later call builds a new effect.
				GameObject temp = Instantiate(CompetitionsArrowEffectPrefab) as GameObject;
				if (temp != null)
				{
					temp.transform.parent = transform;
					temp.transform.localPosition = Vector3.zero;
					_arrowEffect = temp.GetComponent<KingdomsCompetitionArrowEffect>();
					if (_arrowEffect == null)
					{
						Destroy(temp);
						return;
					}
				}
			}

			if (_arrowEffect != null)
			{
				// When the city has a phantom, the phantom's Point.Z is used as the player's
				// kingdom instead of the city's KingdomId.
				int selfKingdomId = -1;
				if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
				{
					selfKingdomId = CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z;
				}
				else
				{					
					selfKingdomId = CoreBase.Game.User.CurrentCity.KingdomId;
				}
				int enemyID = CoreBase.Game.CompetitionsManager.EnemyKingdomId;

				KingdomData kingdom1, kingdom2;
				if (!CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(selfKingdomId, out kingdom1) ||
					!CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(enemyID, out kingdom2))
				{
					Destroy(_arrowEffect.gameObject);
					return;
				}
				Point selfKingdom = kingdom1.Point;
				Point enemyKingdom = kingdom2.Point;

				// Both ends get the same _textureOffset, so the offset moves the arrow but never
				// changes its direction.
				Vector3 selfV = CalcKingdomPosition(selfKingdom) + _textureOffset;
				Vector3 enemyV = CalcKingdomPosition(enemyKingdom) + _textureOffset;
					
				if (!_arrowEffect.SetArrow(selfV, enemyV))
				{
					Destroy(_arrowEffect.gameObject);
				}
			}
		}
		else
		{
			if (_arrowEffect != null)
			{
				Destroy(_arrowEffect.gameObject);
			}
		}
	}

    /// <summary>
    /// Handles a panel opening only while this view is current; the resource panel is enabled only
    /// when a CompetitionInfoPanel exists and the up panel is fullscreen.
    /// </summary>
    private void PanelManager_PanelOpened(DynamicControl v)
    {
        if (ViewSwitcher.Instance.CurrentView != this)
        {
            return;
        }
        if(PanelManager.Instance.GetPanel<CompetitionInfoPanel>() != null && Ngui.gui.UpPanel.IsFullscreen)
        {
            Ngui.gui.UpPanel.KingdomsViewResPanelEnable = true;
        }
    }

    /// <summary>
    /// Any panel closing turns the resource panel off again while this view is current.
    /// </summary>
    private void PanelManager_PanelClosed(DynamicControl v)
    {
        if (ViewSwitcher.Instance.CurrentView != this)
        {
            return;
        }
        Ngui.gui.UpPanel.KingdomsViewResPanelEnable = false;
    }

    IEnumerator HideCloudsCoroutine()
    {
        yield return ViewSwitcher.Instance.CloseChangeScreenAnimation();
    }

	protected virtual void SetActiveState()
	{
		StartCoroutine(Activate());
	}

    /// <summary>
    /// index selects from BackSprites. Each sprite is tracked in childs so SetInactiveState can
    /// destroy it.
    /// </summary>
    private void CreateSprite(int index, float x, float y)
    {
        GameObject sprite = (GameObject)Instantiate(KingdomsBackPrefab);
        sprite.GetComponent<SpriteRenderer>().sprite = BackSprites[index];        
        sprite.transform.parent = this.transform;
        sprite.transform.localPosition = new Vector3(x, y);
        childs.Add(sprite);
    }

	/// <summary>
	/// Undoes activation: clears both texture dictionaries, detaches the input and panel handlers,
	/// and destroys the spawned background sprites.
	/// </summary>
	protected virtual void SetInactiveState()
	{
        preloadedTextures.Clear();
        preloadedMapTextures.Clear();

        if (_inputController != null)
        {
            _inputController.ScrollEvent -= InputControllerScrollEvent;
            _inputController.ZoomEvent -= InputControllerZoomEvent;
            _inputController.ClickEvent -= InputControllerClickEvent;
        }

        PanelManager.Instance.PanelOpened -= new ParameterHandler<DynamicControl>(PanelManager_PanelOpened);
        PanelManager.Instance.PanelClosed -= new ParameterHandler<DynamicControl>(PanelManager_PanelClosed);

		childs.ForEach(Destroy);
        childs.Clear();

        KingdomsInfoView.Clear();
	}
}
