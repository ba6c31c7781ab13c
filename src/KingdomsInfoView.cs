/*
 * Shows a wonder texture and an optional alliance crest on a kingdom map object, and keeps a
 * screen-space name label attached while the object is near the screen. Init builds the wonder
 * material and, on its first call, a static label pool shared by every instance. CheckVisibility
 * runs from Init and then from each Update. It takes a label from the pool when the object's
 * screen point is inside a margin around the screen and hands it back otherwise. Crest textures
 * load asynchronously, and their paths are kept so the previous asset can be unloaded. A click
 * plays a shininess pulse and then opens the kingdom dialog.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Lables on map. Used for displaying text and logo on top of wonder on Kingdom Map
/// </summary>
public class KingdomsInfoView : InteractiveMapObject
{
	/// <summary>
	/// Render queues rise from texture to crest form to crest icon, so the icon draws over the
	/// form, which draws over the wonder texture.
	/// </summary>
	const int TextureMatRenderQueue = 3000;
	const int CrestFormMatRenderQueue = 3001;
	const int CrestIconMatRenderQueue = 3002;
	const int POOL_SIZE = 10;
	
	public MeshRenderer Texture;
	public MeshRenderer CrestForm;
	public MeshRenderer CrestIcon;
	public MeshRenderer CrestShining;
	
	/// <summary>
	/// Set only inside the load callbacks, and used to unload the previous crest texture before a
	/// new load and in OnDestroy.
	/// </summary>
	private string _lastCrestFormPath;
	private string _lastCrestIconPath;
	
	private Data.KingdomData _data;
	private KingdomUILabel _label;
	private Transform _cachedTransform;
	/// <summary>
	/// Static, so every view draws labels from one pool until Clear sets initPool and the next Init
	/// rebuilds the pool.
	/// </summary>
	private static PoolHelper<KingdomUILabel> _labelsPool;
    private static bool initPool = true;
    
    /// <summary>
    /// Screen bounds with a margin, computed once by the first Awake and never reset by Clear.
    /// </summary>
    private static float minHOffset = 0, maxHOffset = 0, maxVOffset = 0, minVOffset = 0;
    private static bool needCalcOffset = true;
    
    private void Awake ()
    {
		_cachedTransform = transform;

		if (needCalcOffset)
		{
			needCalcOffset = false;
			// The margin is 192 pixels per 768 of width. At 1536x2048 this gives x in -384..1920
			// and, from 192 per 1024 of height, y in -384..2432.
			minHOffset = 192 * Screen.width / 768f;
			maxHOffset = Screen.width + minHOffset;
			minHOffset = -minHOffset;
			minVOffset = 192 * Screen.height / 1024f;
			maxVOffset = Screen.height + minVOffset;
			minVOffset = -minVOffset;
			CoreBase.Log ("Kingdoms map names trimming 0x" + minHOffset + "-" + maxVOffset + "x" + maxHOffset);
		}
		// Unsubscribed in OnDestroy.
		CoreBase.Game.CityManager.CityPhantomChanged += CityPhantomChangedHandler;
	}
	    
    public void Init(Data.KingdomData data)
    {
        #region Init pool
        if (initPool)
        {
            initPool = false;
            
            // The first callback hides a label and forces its extra info off. The second restores
            // the current extra-info state and shows the label. The third instantiates a label
            // under the UI panel at unit scale, and the fourth destroys one.
            _labelsPool = new PoolHelper<KingdomUILabel>(name =>
                {
                    name.gameObject.SetActive(false);
                    name.SetAdditionalInfoVisibleForce(false);
                },
                name =>
                {
                    name.SetAdditionalInfoVisibleForce(KingdomsView.Instance.AdditionalInfovisible);
                    name.gameObject.SetActive(true);
                },
                () =>
                {
                    GameObject obj = (GameObject)Instantiate(Resources.Load<GameObject>("ViewPrefabs/KingdomsMap/KingdomUILabel"));
                    obj.transform.parent = LocationUIController.Panel.gameObject.transform;
                    obj.transform.localScale = Vector3.one;
                    return obj.GetComponent<KingdomUILabel>();
                },
                name =>
                {
                    Destroy(name.gameObject);
                },
                POOL_SIZE);
            _labelsPool.Prepare(POOL_SIZE);
        }
        #endregion
        
        _data = data;

        // Needs _data to be set first, because a newly taken label is initialised with it. Uses
        // _cachedTransform, so Awake must already have run.
        CheckVisibility();
        
        // A repeated Init destroys the material from the previous call before building a new one.
        if (mDynamicMat != null)
        {
            Destroy(mDynamicMat);
            mDynamicMat = null;
        }
        
        // The `as` cast yields null for a non-texture asset. In that case the texture is hidden
        // and the method returns, leaving the crest renderers as they were.
        Texture2D texture = KingdomsView.Instance.preloadedTextures[DataHelper.GetWonderById(data.WonderType).WonderMapIcon] as Texture2D;
        
        if (texture == null)
        {
            Texture.gameObject.SetActive(false);
            return;
        }
            
		mDynamicMat = new Material(Shader.Find("Custom/Building"));
		mDynamicMat.mainTexture = texture;
		mDynamicMat.color = new Color(1, 1, 1, 1);
		mDynamicMat.renderQueue = TextureMatRenderQueue;

        Texture.sharedMaterial = mDynamicMat;
		Texture.gameObject.SetActive(true);

		// A crest is built only when both crest renderers are assigned and the king belongs to an
		// alliance. Otherwise all three crest renderers are hidden.
		if (CrestForm!=null && CrestIcon!=null && 
		    data.King != null && data.King.Alliance != null) 
		{
			InitCrest(data.King.Alliance.Gerb);
		}
		else
		{
			if(CrestForm!=null)
				CrestForm.gameObject.SetActive(false);
			if(CrestIcon!=null)
				CrestIcon.gameObject.SetActive(false);
			if(CrestShining!=null)
				CrestShining.gameObject.SetActive(false);
		}
    }
	
	/// <summary>
	/// Expects four ';'-separated fields, and any other count is ignored. Each numeric field is a
	/// zero-based index turned into a dictionary id by adding 1. For example, "3;0;5;1" gives icon
	/// id 4, color id 6 and form id 1. A non-numeric field makes Convert.ToInt32 throw.
	/// </summary>
	private void InitCrest(string crest)
	{
		if (string.IsNullOrEmpty(crest))
			return;
		
		string[] keys = crest.Split(';');
        
        if (keys.Length != 4)
			return;
		
		string iconCollectionKeyStr = keys[0];	//i == icon is key to collection in AllianceCrestsIcons
		string formKeyStr = keys[1];
		string colorKeyStr = keys[2];
		string colorCollectionKeyStr = keys[3];
		
		if (iconCollectionKeyStr.Length <= 0 || formKeyStr.Length <= 0 || colorKeyStr.Length <= 0 || colorCollectionKeyStr.Length <= 0)
			return;
		
		// Get icon
		int iconId = Convert.ToInt32(iconCollectionKeyStr) + 1;
		if (!CoreBase.Game.Dictionary.AllianceCrestsIcons.ContainsKey(iconId))
		{
			CoreBase.LogWarning("Error - can't find icon key " + iconId + " in crests collections!");
			return;
		}

		string url = CoreBase.Game.Dictionary.AllianceCrestsIcons[iconId].AssetId;
		// The icon load starts before the color and form checks, so the icon still appears when
		// either later lookup fails.
		SetCrestIcon(CrestIcon, url);

		// First look up by color collection, then open form collection and find by key
		int colorCollectionId = Convert.ToInt32(colorKeyStr) + 1;
		if (!CoreBase.Game.Dictionary.AllianceCrestsColors.ContainsKey(colorCollectionId))
		{
			CoreBase.LogWarning("Error - can't find color key " + colorCollectionId + " in crests collections!");
			return;
		}
		
		// Forms are looked up inside the chosen color entry, not in a global table.
		CrestColor color = (CrestColor)CoreBase.Game.Dictionary.AllianceCrestsColors[colorCollectionId];
		
		// Convert from string index to DB id
		int formId = Convert.ToInt32(formKeyStr) + 1;
		if (!color.Forms.ContainsKey(formId))
		{
			CoreBase.LogWarning("Error - can't find form key " + formId + " in crests collections!");
			return;
		}
		
		url = color.Forms[formId].AssetId;
		SetCrestForm(CrestForm, url);
	}
	
	/// <summary>
    /// Set a crest icon from url
    /// </summary>
    /// <param name='mesh'>
    /// Mesh.
    /// </param>
    /// <param name='iconURL'>
    /// Icon URL.
    /// </param>
	private void SetCrestIcon(MeshRenderer mesh, string iconURL)
    {
		// The renderer stays hidden until the callback assigns the new material. The previous icon
		// asset is unloaded before the request is made.
		if (!string.IsNullOrEmpty(_lastCrestIconPath))
            Bundles.Textures.UnloadAsset(_lastCrestIconPath, UnloadType.NormalSkipUnload);
		
		mesh.gameObject.SetActive(false);
		Bundles.Textures.Load(new LoadWaiter<Texture2D>{ Preload = false ,
														 sender = this,
														 Callback = tx => 
															{
																Material mat = new Material(Shader.Find("Custom/Building"));
																mat.mainTexture = tx;
																mat.color = new Color(1, 1, 1, 1);
																mat.renderQueue = CrestIconMatRenderQueue;
																// Unity's null check is true for a destroyed
																// renderer, so a load that finishes after
																// destruction only records the path.
																if (mesh != null)
																{
																	mesh.sharedMaterial = mat;
																	mesh.gameObject.SetActive(true);
																}
																_lastCrestIconPath = iconURL;
		
														 }}, iconURL);
	}

    /// <summary>
    /// Set a crest form from url
    /// </summary>
    /// <param name='mesh'>
    /// Mesh.
    /// </param>
    /// <param name='iconURL'>
    /// Icon URL.
    /// </param>
    private void SetCrestForm(MeshRenderer mesh, string iconURL)
    {
		if (!string.IsNullOrEmpty(_lastCrestFormPath))
            Bundles.Textures.UnloadAsset(_lastCrestFormPath, UnloadType.NormalSkipUnload);
		
		mesh.gameObject.SetActive(false);
		Bundles.Textures.Load(new LoadWaiter<Texture2D>{ Preload = false ,
														 sender = this,
														 Callback = tx => 
														{ 
															// A new material is created for each loaded form
															// texture.
															Material mat = new Material(Shader.Find("Custom/Building"));
															mat.mainTexture = tx;
															mat.color = new Color(1, 1, 1, 1);
															mat.renderQueue = CrestFormMatRenderQueue;
															if (mesh != null)
															{
																mesh.sharedMaterial = mat;
																mesh.gameObject.SetActive(true);
															}
															_lastCrestFormPath = iconURL;
														}}, iconURL);
	}
	
	/// <summary>
	/// Owned by this view, and destroyed on re-Init and in OnDestroy.
	/// </summary>
	private Material mDynamicMat;

    #region MonoBehaviour
    private void OnDestroy()
    {
		CoreBase.Game.CityManager.CityPhantomChanged -= CityPhantomChangedHandler;

        if (mDynamicMat != null)
            Destroy(mDynamicMat);

        // Returns any held label to the shared pool so other views can reuse it.
        if (_labelsPool != null)
            _labelsPool.PushAndNull(ref _label);
        
        if (!string.IsNullOrEmpty(_lastCrestFormPath))
            Bundles.Textures.UnloadAsset(_lastCrestFormPath, UnloadType.NormalSkipUnload);
        _lastCrestFormPath = null;

        if (!string.IsNullOrEmpty(_lastCrestIconPath))
            Bundles.Textures.UnloadAsset(_lastCrestIconPath, UnloadType.NormalSkipUnload);
        _lastCrestIconPath = null;

		// Reading .material gives the renderer's own material instance, which is destroyed here
		// together with the view.
		if (CrestForm != null && CrestForm.material != null)
			Destroy(CrestForm.material);
		
		if (CrestIcon != null && CrestIcon.material != null)
			Destroy(CrestIcon.material);
		
    }

    void Update()
    {
        // Runs every frame so the label follows camera movement and is returned to the pool once
        // the object leaves the bounds.
        CheckVisibility();
    }
    #endregion

    public static void Clear()
    {
        initPool = true;
        if (_labelsPool != null)
            _labelsPool.Clear();
    }

    private void CheckVisibility()
    {
        Vector3 point = _cachedTransform.position;
        Vector3 pp = Camera.main.WorldToScreenPoint(point);

        // Visible means inside the margined bounds. At 768x1024 the bounds are x -192..960 and y
        // -192..1216, so (900, 500) is visible and (1000, 500) is not.
        bool haveVisibleNames = !(pp.x < minHOffset || pp.x > maxHOffset || pp.y < minVOffset || pp.y > maxVOffset);

        if (haveVisibleNames)
        {
            // A label is taken and initialised only once. While held, it is just repositioned and
            // given the current extra-info state.
            if (_label == null)
            {
                _label = _labelsPool.Pop();
                _label.Init(_data);
                _label.SetAdditionalInfoVisibleForce(KingdomsView.Instance.AdditionalInfovisible);
            }

            _label.UpdatePosition(Camera.main.WorldToScreenPoint(point));
            _label.SetAdditionalInfoVisible(KingdomsView.Instance.AdditionalInfovisible);
        }
        else
        {
            _labelsPool.PushAndNull(ref _label);
        }
    }

    public override void OnHover(bool hover)
    {
    }

    /// <summary>
    /// Ignored when there is no data, no texture, or while another panel is opening.
    /// </summary>
    public override void OnClick()
    {
        if (_data == null)
        {
            Debug.Log("null");
            return;
        }
            
        CoreBase.Log("Kingdom clicked:" + _data.KingdomId);
        
        if (Texture == null) return;
        
        if (PanelManager.Instance.IsPanelOpening) return;    
        
        // Cleared only at the end of ClickAnimationCoroutine, which blocks further clicks on any
        // view until the pulse finishes.
        PanelManager.Instance.IsPanelOpening = true;
        
        GameObject panelObject = gameObject;
        if(!panelObject.activeSelf)
            panelObject.SetActive(true);

        // A running pulse is stopped, so only one pulse animates the texture at a time.
        if (_clickAnimationCoroutine != null)
            StopCoroutine(_clickAnimationCoroutine);
        _clickAnimationCoroutine = StartCoroutine(ClickAnimationCoroutine());
    }
    
    private Coroutine _clickAnimationCoroutine;
    /// <summary>
    /// Waits one frame, then raises _Shininess in 0.1 steps up to 1 and lowers it back to 0,
    /// pausing 0.015 s per step. Starting from 0, this is 10 steps up and 10 down.
    /// </summary>
    private IEnumerator ClickAnimationCoroutine()
    {
        yield return null;
        int id = Shader.PropertyToID("_Shininess");
        float t = Texture.material.GetFloat(id);
        while (t < 1)
        {
            t += 0.1f;
            if (t > 1) t = 1;
            Texture.material.SetFloat(id, t);
            yield return new WaitForSeconds(0.015f);
        }
        while (t > 0)
        {
            t -= 0.1f;
            if (t < 0) t = 0;
            Texture.material.SetFloat(id, t);
            yield return new WaitForSeconds(0.015f);
        }
       
        _clickAnimationCoroutine = null;
        PanelManager.Instance.IsPanelOpening = false;
        // The panel flag is already cleared here. The dialog opens only if the Kingdoms view is
        // still the current view.
        if (ViewSwitcher.Instance == null || ViewSwitcher.Instance.CurrentViewType != GUILocationType.Kingdoms) yield break;
        
        PanelManager.ShowKingdomLocationDialog(_data);
    }
    
    /// <summary>
    /// Acts only when a label exists and the current city has no phantom. It marks the label as the
    /// player's own kingdom or the competition enemy, and leaves it unchanged otherwise.
    /// </summary>
    private void CityPhantomChangedHandler()
    {
		if(_label == null || CoreBase.Game.User.CurrentCity.CityPhantom != null)
			return;
		
		if(_label.Data.KingdomId == CoreBase.Game.User.CurrentCity.KingdomId)
		{
			_label.SetAsMy();
		}
		else if(_label.Data.KingdomId == CoreBase.Game.CompetitionsManager.EnemyKingdomId)
		{
			_label.SetAsEnemy();
		}
	}
}
