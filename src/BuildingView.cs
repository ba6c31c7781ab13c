/*
 * Shows one city building: it loads the building's prefab from a bundle, or takes one that is
 * passed in, then sets materials, sorting orders, label, shadows, animations and effects on the
 * new instance. BuildingLoadedCallback is the single path from a loaded prefab to a ready view,
 * and it raises BuildingLoaded when it finishes. The building manager's queue and destroy events
 * go to UpdateFog, which adds or removes the construction hammer effect. Upgrade swaps the data,
 * plays a finish effect and reloads the prefab only when the skin URL changes. Visibility comes
 * from local flags combined with the global CityView_v2 settings in ToggleAnimations and
 * ToggleEffects. The building materials are static, so they are shared by every instance.
 */
using Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class BuildingView : InteractiveMapObject
{
    #region Public Fields
    /// <summary>
    /// Raised at the end of a successful load, and also from CreateEmptyBuilding after a failed
    /// one, so a handler cannot take IsLoaded to be true.
    /// </summary>
    public event ParameterHandler<BuildingView> BuildingLoaded;
    /// <summary>
    /// Base sorting order. Renderer orders are offsets from it: sprites get Layer plus their z
    /// delta, meshes Layer+1, particles Layer+2, shadowed models and the hammer Layer+3.
    /// </summary>
    public int Layer { get; set; }
    /// <summary>
    /// Set only at the end of BuildingLoadedCallback, and reset by Upgrade before a new skin is
    /// loaded.
    /// </summary>
    public bool IsLoaded { get; private set; }
    #endregion

    #region Constant Variables
    /// <summary>
    /// Render queue given to both static building materials and to tavern effect materials; the
    /// update-end particles use one more than this value.
    /// </summary>
    private static int EFFECTS_RENDER_QUEUE = 2500;
    #endregion

    #region Protected Fields
    /// <summary>
    /// Sorting layer used for nearly every renderer of the building; pinn renderers use
    /// _pinnSortingLayerName instead.
    /// </summary>
    protected string _sortingLayerName = "1_1";
    #endregion

    #region Private Fields

    private ViewLabel_v2 _label;

    //BuildingObject link
    protected GameObject _buildingObj;
    /// <summary>
    /// Non-null while the construction effect is shown. BuildingProcessEffect will not create a
    /// second one, and UpdateFog destroys it once the queue or destroy entry is gone.
    /// </summary>
    private GameObject _buildingHammer;
    /// <summary>
    /// Holds the finish effect spawned by UpdateEndEffect, which exits early while one exists; it
    /// is cleared after 1.8 seconds.
    /// </summary>
    private GameObject _updateEndEffect;

    private string _pinnSortingLayerName = "1_2";
    private Transform _animations;
    private Transform _effects;
    protected Transform _pinnEffect;
    private bool _canUpgrade;

    private string _skinUrl;

    /// <summary>
    /// Created once by the first instance in PrepareBuildingMaterial, so render queue changes made
    /// in PrepareSprite reach every BuildingView.
    /// </summary>
    private static Material _buidingMtrl;
    //material for few blocks problem solution
    private static Material _buidingSpriteMtrl;
    private static Material _buidingLevelMtrl;

    /// <summary>
    /// Local visibility switch, combined with CityView_v2.Instance.ShowEffects in ToggleEffects;
    /// the hammer and the finish effect turn it off.
    /// </summary>
    private bool _effectsVisible = true;
    /// <summary>
    /// Last value requested through EnablePinnEffect; ToggleEffects reads it again when it
    /// reapplies pinn visibility.
    /// </summary>
    private bool _pinnEnabled = true;
    /// <summary>
    /// Local switch for the animations container, turned off while the hammer or the finish effect
    /// is shown.
    /// </summary>
    private bool _animationsVisible = true;
    /// <summary>
    /// Set through ToggleAnimations(bool); ANDed with the global PlayAnimations setting.
    /// </summary>
    private bool _animationsExternalUnlock = true;

    /// <summary>
    /// Set to false by BuildingProcessEffect and to true by UpdateEndEffect. The delayed restore in
    /// UpdateEndEffect runs only while it is still true, so a hammer that appears during the wait
    /// keeps animations and effects hidden.
    /// </summary>
    private bool _updateEndHelperUnlock;
    /// <summary>
    /// Loaded asynchronously once and then reused by every instance.
    /// </summary>
    private static GameObject _updateEndPrefab;

    #endregion Private Fields

    #region Public Fields

    public string BuildingKey;
    public int BuildingId;
    public int CityId;
    /// <summary>
    /// Copied from Layer in PrepareSprite and used as the negative local z of the prefab instance.
    /// </summary>
    public int LayerOrder;
    
    public BuildingData Building;

    public DictionaryInfo.BuildingType Type;

    public SpriteRenderer SpriteRndr;
    /// <summary>
    /// Every sprite renderer in the instance, inactive ones included. The first one becomes
    /// SpriteRndr, the reference for z offsets, the collider and effect placement.
    /// </summary>
    public SpriteRenderer[] SpriteRndrs;

    #endregion

    /// <summary>
    /// Total length of the shininess pulse; ClickAnimationCoroutine reads it every frame to find
    /// the halfway point and the step size.
    /// </summary>
    public float clickAnimationTime;

    #region Protected Methods

    /// <summary>
    /// Runs when the prefab arrives as null. It reports through Bugsnag when the bundle cache has
    /// an entry for the URL, then raises BuildingLoaded with IsLoaded still false.
    /// </summary>
    protected virtual void CreateEmptyBuilding()
    {
        var asset = BundleCaching.BundleCache.Instance.Get(_skinUrl);
        if (asset != null)
        {
            Bugsnag.Notify(new System.Exception("Problem with loading building: " + _skinUrl + " Error:" + asset.Error));
        }

        if (BuildingLoaded != null)
        {
            BuildingLoaded.Invoke(this);
        }
    }

    /// <summary>
    /// Both extra materials copy the base material's shader and properties, so they start out the
    /// same but can later take their own render queue and shininess.
    /// </summary>
    protected virtual void PrepareBuildingMaterial()
    {
        // The materials are static, so only the first call in the process loads and copies them.
        if (_buidingMtrl != null)
            return;

        _buidingMtrl = Resources.Load<Material>("BuildingMaterials/building_mtrl");

        _buidingSpriteMtrl = new Material(_buidingMtrl.shader);
        _buidingSpriteMtrl.CopyPropertiesFromMaterial(_buidingMtrl);

        _buidingLevelMtrl = new Material(_buidingMtrl.shader);
        _buidingLevelMtrl.CopyPropertiesFromMaterial(_buidingMtrl);
    }
    #endregion Protected Methods

    #region Private Methods
    ///=========================BUILDING===============================
    //Callback function on loading of prefabs for a building
    private void BuildingLoadedCallback(GameObject go)
    {
        // The load callback can run after OnDestroy has set this flag; touching the destroyed
        // view's transform would then fail.
        if (_isDestroyed) return;
        
        // Error with downloading or instantiation

        if (go == null)
        {
            CreateEmptyBuilding();
            return;
        }   

        PrepareBuildingMaterial();

        // Reached on a reload after Upgrade changes the skin; the old instance is removed before
        // the new one replaces it.
        if (_buildingObj != null)
            Destroy(_buildingObj);

        _buildingObj = (GameObject)Instantiate(go, Vector3.zero, Quaternion.identity);
        // The source prefab may be stored inactive, so the copy is switched on before renderers
        // are collected.
        if (!_buildingObj.activeSelf)
            _buildingObj.SetActive(true);

        // With no sprite renderers the load stops here: the instance is not parented, IsLoaded
        // stays false and BuildingLoaded is not raised.
        if (!PrepareSprite())
            return;
        
        // paretn and replace

        _buildingObj.transform.parent = gameObject.transform;
        // Puts the building in front by its layer, e.g. Layer 40 gives local z -40.
        _buildingObj.transform.localPosition = new Vector3(0, 0, -LayerOrder);


        // add componentes (some components may need SpriteRndr)

        PreparePinnEffect();

        // The pinn starts hidden and only shows after EnablePinnEffect(true).
        EnablePinnEffect(false);

        // The steps below depend on PrepareSprite having set SpriteRndr and _effects.
        // CreateShadows has to set _animations before PrepareAnimations and ToggleAnimations can
        // use it.
        PrepareShaders();
        PrepareParticleEffects();
        PrepareLabel();

        #region REMOVE_major_anim_problem
        CreateShadows();
        #endregion

        PrepareAnimations();

        PrepareCollider();
        // Reapplies the stored upgrade flag, since PrepareLabel may have just created the label.
        SetCanUpgrade(_canUpgrade);

        _buildingObj.AddComponent<ParticleSystemHelper>().Init();
        // Shows the hammer if the building is queued or being destroyed; that also turns off the
        // local animation and effect flags.
        BuildingProcessEffect();
        
        // Applies the current local and global flags to the new instance's animations and effects.
        ToggleAnimations();
        ToggleEffects();
 
        IsLoaded = true;

        //callback invoke
        if (BuildingLoaded != null)
        {
            BuildingLoaded.Invoke(this);
        }
    }

    /// <summary>
    /// Returns false when the prefab has no sprite renderers. Otherwise it assigns the shared
    /// materials, sorting layer and orders, and finds the "effects" child.
    /// </summary>
    protected virtual bool PrepareSprite()
    {
        SpriteRndrs = _buildingObj.GetComponentsInChildren<SpriteRenderer>(true);
        if (SpriteRndrs.Length == 0)
        {
            return false;
        }

        SpriteRndr = SpriteRndrs[0];

        LayerOrder = Layer;

        // z of the first sprite; every sprite's order is offset by how far in front of this z it
        // lies.
        var Zpos = SpriteRndr.transform.position.z;
        foreach (var item in SpriteRndrs)
        {
            // The first sprite, and on walls the part named "2A", use the separate sprite
            // material; everything else uses the base material.
            if (CheckRendererOnOverridedMaterialType(item))
            {
                item.sharedMaterial = _buidingSpriteMtrl;
            }
            else
            {
                item.sharedMaterial = _buidingMtrl;
            }
            // In the sortingOrder below, nearer sprites sort higher. E.g. Layer 100, reference z 5
            // and item z 3 gives 100 + (int)(5 - 3) = 102; a fractional delta is truncated toward
            // zero.
            item.sortingLayerName = _sortingLayerName;
            ///Мы меняем позицию этого спрайта относительно , патаому что префабы различных разновидностей зданий,
            ///форвард и сити разлиначются по позиции по z! теперь это исправленно(если всеравно не работает значит перекомпилируй префаб)
            ///Для того чтобы первый и второй корпус не перекрывались.
            item.sortingOrder = Layer + (int)(Zpos - item.transform.position.z); ;
            // Fixed order 6000 for the named mini castle parts, whatever Layer is.
            if (BuildingId == (int)DictionaryInfo.SortingBuildingId.Mini_Castle)
            {
                //Hack для мини замка , 
                if (item.name == "3A" || item.name == "3B" || item.name == "3C")
                    item.sortingOrder = 6000;
            }
        }

        // These are the static materials, so each load sets the queue for all buildings at once.
        _buidingSpriteMtrl.renderQueue = EFFECTS_RENDER_QUEUE;
        _buidingMtrl.renderQueue = EFFECTS_RENDER_QUEUE;

        // The level-label material gets a fixed queue that does not depend on
        // EFFECTS_RENDER_QUEUE.
        _buidingLevelMtrl.renderQueue = 9500 + 2;

        // Places an existing label 0.1 in front of the main sprite; PrepareLabel, later in the
        // same load, places it again.
        if (_label)
        {
            _label.gameObject.transform.localPosition = new Vector3(0, 0, SpriteRndr.gameObject.transform.localPosition.z - 0.1f);
        }


        // May be null when the prefab has no "effects" child; ToggleEffects checks it before use.
        _effects = _buildingObj.transform.FindChild("effects");
        if (BuildingId == (int) DictionaryInfo.SortingBuildingId.Tavern)
        {
            // Renderer.material makes a per-renderer material copy, so the tavern's queue change
            // does not reach other buildings that share the asset.
            foreach (var item in _effects.GetComponentsInChildren<Renderer>())
            {
                if (item != null && item.material != null && item.material.shader != null)
                {
                    item.material.renderQueue = EFFECTS_RENDER_QUEUE;
                }
            }
        }

        return true;
    }

    protected virtual void PreparePinnEffect()
    {
        // Looks for the child in lower case first, then capitalised.
        _pinnEffect = _buildingObj.transform.FindChild("pinn");
        if (!_pinnEffect)
            _pinnEffect = _buildingObj.transform.FindChild("Pinn");
        if (_pinnEffect == null || SpriteRndr == null)
        {
            return;
        }

        foreach (var item in _pinnEffect.GetComponentsInChildren<Renderer>(true))
        {
            item.sortingLayerName = _pinnSortingLayerName;
            // Layer is counted twice here, e.g. Layer 100 and a child 2 units in front of the main
            // sprite gives 100 + 100 + 2 = 202.
            item.sortingOrder =  Layer + Layer + (int)(SpriteRndr.transform.position.z - item.transform.position.z);
        }
    }

    protected virtual void PrepareShaders()
    {
        var renderers = _buildingObj.GetComponentsInChildren<Renderer>(true);
        foreach (var item in renderers)
        {
            // Only mesh renderers get the sorting override and have light probes switched off;
            // sprites were handled in PrepareSprite.
            if (item is MeshRenderer)
            {
                item.sortingLayerName = _sortingLayerName;
                item.sortingOrder = Layer + 1;
                item.lightProbeUsage = LightProbeUsage.Off;
            }
            
            // Applies only to building id 9 and renderers whose name contains "Splik".
            if (BuildingId == 9 && item.name.IndexOf("Splik") > -1)
            {
                //Дикий хак для шейдера бочек
                //В Шейдере есть диссольв параметры, но при инстанции они слетают, хардлинком прибиваю гвоздями.
                if(item.sharedMaterial == null || item.sharedMaterial.shader == null)
                    continue;

                // Assigning a shader can reset a material's render queue, so the queue is saved
                // first and restored after the shader is assigned again.
                int renderQueue = item.sharedMaterial.renderQueue;
                
                // Looks the shader up again by name; when no shader with that name is found, the
                // material is left as it is.
                Shader sharedShader =  Shader.Find(item.sharedMaterial.shader.name);
                if (sharedShader == null)
                    continue;

                item.sharedMaterial.shader = sharedShader;
                item.sharedMaterial.renderQueue = renderQueue;
            }
            ProcessShaderEditor(item);
        }
    }

    protected void ProcessShaderEditor(Renderer mr)
    {
    }

    protected virtual void PrepareParticleEffects()
    {
        // Particle renderers sort at Layer+2, above the mesh renderers at Layer+1 and below the
        // shadowed models at Layer+3.
        var a = _buildingObj.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem item in a)
        {
                var mr = item.GetComponent<Renderer>() as Renderer;
                mr.sortingLayerName = _sortingLayerName;

                mr.sortingOrder = Layer + 2;
        }
    }

    /// <summary>
    /// Moves an existing label under the prefab's "lvl" child (or the view itself), creates one
    /// when the level is above 0, and gives every label renderer the level material and a fixed
    /// order.
    /// </summary>
    private void PrepareLabel()
    {
        if (_buildingObj == null)
            return;

        if (_label != null)
        {
            Transform lvlContainer = _buildingObj.transform.FindChild("lvl");
            // The label is moved into the new instance, so a reload after Upgrade keeps the same
            // label object.
            _label.gameObject.transform.parent =lvlContainer == null? gameObject.transform : lvlContainer;

            if (SpriteRndr == null)
            {
                _label.gameObject.transform.localPosition = new Vector3(0, 0, -100);
            }
            else
            {
                _label.gameObject.transform.localPosition = new Vector3(0, 0, SpriteRndr.gameObject.transform.localPosition.z - 100);
            }            
        }

        if (Building.Level > 0)
        {

            if (_label == null)
            {
                //создаем лейбл
                CreateLabel(Building.Level);
            }
            //если лейбл есть ставим лвл
            if (_label != null)
            {
                // Buildings with MaxLevel 1 get -1 instead of their level.
                _label.SetLevel(Building.Building.MaxLevel > 1 ? Building.Level : -1);
            }
        }

        if (_label != null) //те самые циферки 1 2 3 4
        {
            //Сортинг менеям т.к. лейбл над зданием
            foreach (Renderer item in _label.gameObject.GetComponentsInChildren<Renderer>(true))
            {
                item.sharedMaterial = _buidingLevelMtrl;
                item.sortingLayerName = _sortingLayerName;
                // A fixed order that does not depend on Layer.
                item.sortingOrder = 90000;
            }
        }
    }

    /// <summary>
    /// Finds the hidden "Shadow" renderers under "animations", takes their _DiffuseTint, hides them
    /// and passes the tint to every skinned model through AttachShadow. It also sets _animations,
    /// which PrepareAnimations and ToggleAnimations read.
    /// </summary>
    public virtual void CreateShadows()
    {
        //SetParent
        if (_buildingObj == null)
        {
            return;
        }

        var isDynamicShadow = CityView_v2.Instance.DynamicShadows;

        _animations = _buildingObj.transform.FindChild("animations");
        // Stays zero when no shadow material is found, so the models then get a zero shadow
        // colour.
        var shadowColor = Vector4.zero;

        if (_animations != null)
        {
            Transform shadow = _animations.transform.FindChild("Shadow");
            if (shadow == null)
                shadow = _animations.FindChild("Shadow 1");
            // Besides the top-level shadow, each Animation below is checked for its own "Shadow"
            // child.
            if (shadow != null && shadow.gameObject.name.ToLower().Contains("shadow")
                && shadow.GetComponent<Renderer>() != null)
            {
                var shadowShader = shadow.GetComponent<Renderer>().sharedMaterial != null ? shadow.GetComponent<Renderer>().sharedMaterial : shadow.GetComponent<Renderer>().material;

                if (shadowShader != null)
                {
                    shadowColor = shadowShader.GetVector("_DiffuseTint");
                }
                shadowColor = new Vector4(shadowColor.x, shadowColor.y, shadowColor.z, shadowColor.w);

                // The receiver renderer is hidden; its matrix and tint are used through the model
                // materials.
                shadow.GetComponent<Renderer>().enabled = false;
            }

            // Every skinned model under animations gets the top-level shadow, so a model inside an
            // Animation that has its own shadow gets a second AttachShadow call with that one.
            if (shadow != null && shadow.GetComponent<Renderer>() != null )
            {
                var animations1 = _animations.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                foreach (var animation in animations1) //or rename to model(as in the original file in the same meaning)
                {
                    AttachShadow(animation, shadow, shadowColor, isDynamicShadow);
                }
            }

            // Each Animation with a "Shadow" child applies that shadow to its own skinned models;
            // an Animation without such a child is skipped.
            var anims = _animations.transform.GetComponentsInChildren<Animation>(true);
            foreach (var anim in anims)
            {
                Transform shadow1 = anim.transform.FindChild("Shadow");
                if (!shadow1)
                    continue;
                var sr = shadow1.GetComponent<Renderer>();
                if (!sr)
                    continue;
                sr.enabled = false;

                shadowColor = sr.sharedMaterial.GetVector("_DiffuseTint");
                shadowColor = new Vector4(shadowColor.x, shadowColor.y, shadowColor.z, shadowColor.w);

                var animations1 = anim.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                foreach (var animation in animations1) //or rename to model(as in the original file in the same meaning)
                {
                    AttachShadow(animation, shadow1, shadowColor, isDynamicShadow);
                }
            }
        }
    }

    /// <summary>
    /// Without dynamic shadows the model gets a shared Custom/Diffuse material; with them it gets
    /// its own Custom/Diffuse Shadowed material that holds the receiver matrix and tint.
    /// </summary>
    private void AttachShadow(SkinnedMeshRenderer model, Transform shadow, Color shadowColor, bool isDynamic)
    {
        model.useLightProbes = false;

        if (!isDynamic)
        {
            //Выставим шейдер до заспавна на актуальном качестве, вдруг меняли настройки.
            if (!model.sharedMaterial)
                return;
            MaterialData data;
            data = new MaterialData();
            // The cache key uses the texture name, so two models whose textures share a name share
            // one material with the first model's texture; a model with no texture uses the empty
            // name.
            data.texture = (model.sharedMaterial.mainTexture == null) ? string.Empty : model.sharedMaterial.mainTexture.name;
            data.shader = "Diffuse";
            Material material = null;
            // The first model with a given key creates the material; later models reuse it from
            // the static cache.
            if (!materialsCache.TryGetValue(data, out material))
            {
                Shader currentShader = Shader.Find("Custom/Diffuse");
                material = new Material(currentShader);
                material.mainTexture = model.GetComponent<Renderer>().sharedMaterial.mainTexture;
                materialsCache.Add(data, material);
            }
            model.sharedMaterial = material;
        }
        else
        {
            //Да это хардлинк
            Material myMat = new Material(Shader.Find("Custom/Diffuse Shadowed"));
            myMat.name = "Diffuse Shadowed";

            if (model.sharedMaterial == null)
            {
                CoreBase.LogWarning("No material on model: " + _buildingObj.name);
                return;
            }

            // Each model gets its own material here, so the receiver matrix and tint can differ
            // per model.
            myMat.mainTexture = model.sharedMaterial.mainTexture;
            model.sharedMaterial = myMat;
            // The matrix is taken once at attach time, so moving the receiver later does not
            // update it.
            model.sharedMaterial.SetMatrix("_World2Receiver", shadow.GetComponent<Renderer>().worldToLocalMatrix);
            model.sharedMaterial.SetVector("_ShadowColor", shadowColor);
            model.sortingLayerName = _sortingLayerName;
            model.sortingOrder = Layer + 3;
        }
    }

    /// <summary>
    /// Activates the "Dynamic" or the "Static" child depending on OpenGL3 support, hides renderers
    /// that use Custom/Shadow Shader, then gives each Animation an AnimationHelper.
    /// </summary>
    private void PrepareAnimations()
    {
        if (_animations != null)
        {
            //Just disable shadow
            //We have animation on effects
            for (int i = 0; i < _animations.childCount; i++)
            {
                var one = _animations.GetChild(i);
                if (one.name == "Dynamic")
                {
                    one.gameObject.SetActive(CoreBase.Params.SupportOpenGL3);
                }
                else if (one.name == "Static")
                {
                    one.gameObject.SetActive(!CoreBase.Params.SupportOpenGL3);
                    
                }
                var renderer = one.GetComponent<Renderer>();
                if (!renderer)
                    continue;
                if (!renderer.sharedMaterial)
                    continue;
                if (!string.Equals(renderer.sharedMaterial.shader.name, "Custom/Shadow Shader"))
                    continue;
                one.GetComponent<Renderer>().enabled = false;
            }

            //DISABLE ANIMATIONS
            var anims1 = _animations.GetComponentsInChildren<Animation>();
            // When a "Walkers" child exists no AnimationHelper is added at all; the child
            // visibility set above still applies.
            if (_animations.FindChild("Walkers") != null)
            {
                //не выключаем марши, они завязаны на аниматор контроллер, который чекает фпс.
                return;
            }
            foreach (var anim in anims1)
            {
                if (anim == null)
                {
                    continue;
                }
                AnimationHelper animHelper =  anim.gameObject.AddComponent<AnimationHelper>();
                animHelper.Init(anim, anim.gameObject.GetComponentsInChildren<Renderer>(true));
            }
        }
    }

    /// <summary>
    /// Turns on the 2D polygon collider on the main sprite if it has one; the prefab may ship with
    /// it disabled.
    /// </summary>
    private void PrepareCollider()
    {
        var collider = SpriteRndr.transform.GetComponent<PolygonCollider2D>();

        if (collider != null)
        {
            if (!collider.enabled)
                collider.enabled = true;
        }
    }

    /// <summary>
    /// Spawns the hammer when a queue or destroy entry exists for this building's key in CityId. It
    /// does nothing when there is no instance, no data, or a hammer already exists.
    /// </summary>
    private void BuildingProcessEffect()
    {
        if (_buildingObj == null || Building == null || _buildingHammer != null) return;


        var queueBuilding = DataHelper.GetQueueBuilding(Building.Key, CityId);
        var destroyBuilding = DataHelper.GetDestroyBuilding(Building.Key, CityId);

        var building = queueBuilding != null ? queueBuilding : destroyBuilding;

        if (building == null) return;

        var hammerPrefab = Resources.Load<GameObject>("Build_places/Update_building");
        var markerPoint = _buildingObj.transform.FindChild("bs");

        //Instance
        _buildingHammer = (GameObject)Instantiate(hammerPrefab, Vector3.zero, Quaternion.identity);
        _buildingHammer.transform.parent = gameObject.transform;


        if (SpriteRndr != null)
        {
            if (markerPoint != null)
            {
                // Placed at the "bs" marker's x and y, 20 units in front of the main sprite;
                // without the marker it sits 20 units in front of the sprite itself.
                _buildingHammer.transform.position = new Vector3(markerPoint.transform.position.x, markerPoint.transform.position.y, SpriteRndr.transform.position.z - 20);
            }
            else
            {
                _buildingHammer.transform.position = SpriteRndr.transform.position - new Vector3(0, 0, 20);
            }

            //Simple render hack
            foreach (var item in _buildingHammer.GetComponentsInChildren<ParticleSystem>(true))
            {
                var mr = item.GetComponent<Renderer>() as Renderer;
                mr.sortingLayerName = _sortingLayerName;
                // Hammer particles and meshes sort at Layer+3, above the building's own particles
                // at Layer+2.
                mr.sortingOrder = Layer + 3;
            }
            foreach (var item in _buildingHammer.GetComponentsInChildren<MeshRenderer>(true))
            {
                item.sortingLayerName = _sortingLayerName;
                item.sortingOrder = Layer + 3;
            }
        }
        // Runs even when there is no SpriteRndr: animations and effects are hidden and any pending
        // finish restore is cancelled.
        _animationsVisible = false;
        _effectsVisible = false;
        ToggleAnimations();
        ToggleEffects();
        _updateEndHelperUnlock = false;
    }

    /// <summary>
    /// Waits 0.5 s and then for a loaded instance, spawns one finish effect at the "be" marker,
    /// hides animations and effects, and after 1.8 s removes the effect and shows them again unless
    /// a hammer appeared meanwhile.
    /// </summary>
    protected virtual IEnumerator UpdateEndEffect()
    {
        yield return new WaitForSeconds(0.5f);

        while (!_buildingObj) yield return null;

        // Only one finish effect at a time; a second Upgrade during the effect adds none.
        if (_updateEndEffect != null) yield break;

        if (!_updateEndPrefab)
        {
            // Loaded asynchronously the first time only; if the asset is missing, the coroutine
            // ends without effect or sound.
            var loadingHammerPrefab = Resources.LoadAsync<GameObject>("Build_places/Update_end");
            yield return loadingHammerPrefab;

            _updateEndPrefab = loadingHammerPrefab.asset as GameObject;

            if (!_updateEndPrefab)
                yield break;
        }

        _updateEndEffect = (GameObject) Instantiate(_updateEndPrefab, Vector3.zero, Quaternion.identity);
        _updateEndEffect.transform.parent = gameObject.transform;

        var markerPoint = _buildingObj.transform.FindChild("be");
        if (SpriteRndr != null)
        {
            if (markerPoint != null)
            {
                _updateEndEffect.transform.position = new Vector3(markerPoint.transform.position.x, markerPoint.transform.position.y, SpriteRndr.transform.position.z - 20);
            }
            else
            {
                _updateEndEffect.transform.position = SpriteRndr.transform.position - new Vector3(0, 0, 20);
            }

            foreach (var ps in _updateEndEffect.GetComponentsInChildren<ParticleSystem>(true))
            {
                var mr = ps.GetComponent<Renderer>() as Renderer;
                mr.sortingLayerName = _sortingLayerName;
                // Sorts above the label's fixed order of 90000 for any non-negative Layer.
                mr.sortingOrder = Layer + 90001;
                // Changes the shared material of the prefab's particles, so every later finish
                // effect uses the same queue.
                mr.sharedMaterial.renderQueue = EFFECTS_RENDER_QUEUE + 1;
            }
        }

        SoundManager.Instance.PlaySoundByName("tankard", "");

        _animationsVisible = false;
        _effectsVisible = false;
        ToggleAnimations();
        ToggleEffects();

        _updateEndHelperUnlock = true;

        Helper.Wait(1.8f, delegate
        {
            Destroy(_updateEndEffect);
            _updateEndEffect = null;

            if (!_updateEndHelperUnlock)
                return;
  
            _animationsVisible = true;
            _effectsVisible = true;
            ToggleAnimations();
            ToggleEffects();
        });
    }
    #endregion Private Methods

    #region Public Methods

    //***********************Искусственные фрагменты фабрики************************
    public void Init(CityData city, BuildingData building)
    {
        // InitInternal must run first so _skinUrl is set before the bundle request; the result
        // arrives in BuildingLoadedCallback.
        InitInternal(city, building);
        var bundle = new LoadWaiter<GameObject>();
        bundle.Preload = false;
        bundle.sender = this;
        bundle.Callback = BuildingLoadedCallback;
        Bundles.Prefabs.Load(bundle, _skinUrl, false);
    }

    /// <summary>
    /// Skips the bundle loader and runs the load callback at once with the given prefab.
    /// </summary>
    public void InitWithObject(CityData city, BuildingData building, GameObject go)
    {
        InitInternal(city, building);
        BuildingLoadedCallback(go);
    }

    /// <summary>
    /// Caches identity and skin URL from the data and subscribes to the manager events; Destroy()
    /// removes the subscriptions.
    /// </summary>
    protected void InitInternal(CityData city, BuildingData building)
    {
        CityId = city.Id;
        // Changed to Key when map went -int
        BuildingKey = building.Key;
        BuildingId = (int) building.Building.Type;
        // Skin chosen for the building data with a second argument of 0; Upgrade uses the same
        // call to decide whether a reload is needed.
        _skinUrl = DataHelper.GetBuildingLevelSkin(building, 0);
        Building = building;

        CoreBase.Game.BuildingManager.QueueChanged += BuildingQueueChangedHandler;
        CoreBase.Game.BuildingManager.DestroyChanged += BuildingDestroyChangedHandler;

    }
    //***********************Кончились****************************

    public override void OnHover(bool hover)
    {

    }

    public override void OnClick()
    {
        CoreBase.Log("Building clicked: cityId={0}, key={1}, id={2}", CityId, BuildingKey, BuildingId);
        // Passes the view itself to the city manager, which receives the IDs logged above along
        // with it.
        CoreBase.Game.CityManager.BuildingClicked(this);
    }

    /// <summary>
    /// The finish effect starts in any case. If the skin URL is unchanged only the label is
    /// refreshed; otherwise the old bundle is unloaded and the new prefab goes through
    /// BuildingLoadedCallback, which replaces the old instance.
    /// </summary>
    public virtual void Upgrade(BuildingData newData)
    {
        Building = newData;
        StartCoroutine(UpdateEndEffect());

        string skinUrl = DataHelper.GetBuildingLevelSkin(Building, 0);

        if (skinUrl == _skinUrl)
        {
            PrepareLabel();
            return;
        }

        // unlroad previous bundle
        Bundles.Prefabs.UnloadAsset(_skinUrl, UnloadType.Normal);

        // Cleared before the asynchronous reload so callers see the view as loading until the
        // callback sets it again.
        IsLoaded = false;
        _skinUrl = skinUrl;
        var prefab = new LoadWaiter<GameObject>();
        prefab.Preload = false;
        prefab.sender = this;
        prefab.Callback = BuildingLoadedCallback;
        Bundles.Prefabs.Load(prefab, _skinUrl, false);
    }

    /// <summary>
    /// Unsubscribes from the manager, unloads the bundle and destroys the GameObject. Clearing
    /// _skinUrl keeps a second call from unloading the bundle again.
    /// </summary>
    public virtual void Destroy()
    {
        CoreBase.Game.BuildingManager.QueueChanged -= BuildingQueueChangedHandler;
        CoreBase.Game.BuildingManager.DestroyChanged -= BuildingDestroyChangedHandler;

        if (!string.IsNullOrEmpty(_skinUrl))
        {
            Bundles.Prefabs.UnloadAsset(_skinUrl, UnloadType.Normal);
        }
        _skinUrl = null;
        Destroy(gameObject);
    }

    /// <summary>
    /// Stored so BuildingLoadedCallback can apply it to a label that does not exist yet.
    /// </summary>
    public void SetCanUpgrade(bool canUpgrade)
    {
        _canUpgrade = canUpgrade;

        if (_label == null)
            return;

        _label.SetCanUpgrade(canUpgrade);
    }

    public void StartClickAnimation(float time)
    {
        clickAnimationTime = time;
        StartCoroutine(ClickAnimationCoroutine());
    }

    /// <summary>
    /// Gives the sprites temporary copies of the shared materials and ramps their _Shininess from 0
    /// up to 1 and back to 0 over clickAnimationTime. Sprites whose name contains "_ns" keep the
    /// shared material.
    /// </summary>
    private IEnumerator ClickAnimationCoroutine()
    {
        // Before any building has loaded, the static materials do not exist and the pulse is
        // skipped.
        if (!_buidingMtrl)
            yield break;

        var time = clickAnimationTime;

        float shininess = 0;

        var tempSpriteMtrl = new Material(_buidingSpriteMtrl);
        var tempMtrl = new Material(_buidingMtrl);
        foreach (var rndr in SpriteRndrs)
        {
            if (rndr.name.IndexOf("_ns") > -1)
            {
                continue;
            }


            if (CheckRendererOnOverridedMaterialType(rndr))
            {
                rndr.sharedMaterial = tempSpriteMtrl;
            }
            else
            {
                rndr.sharedMaterial = tempMtrl;
            }
        }

        float speed = 1;
        while (time > 0)
        {
            time -= Time.deltaTime;

            // Reverses direction once, at the halfway point of the time.
            if (time < clickAnimationTime / 2 && speed > 0)
                speed = -speed;

            // Each step changes shininess by 2*dt/T, so it rises by 1 over half the time. E.g. T=1
            // s: 1.0 at 0.5 s, then back down to 0 at 1 s; Clamp01 absorbs overshoot from frame
            // jitter.
            shininess += 2 * speed * Time.deltaTime / clickAnimationTime;
            shininess = Mathf.Clamp01(shininess);

            tempMtrl.SetFloat("_Shininess", shininess);
            tempSpriteMtrl.SetFloat("_Shininess", shininess);

            // When the loop ends the temporary materials stay on the sprites until
            // StopClickAnimation puts the shared ones back.
            yield return new WaitForEndOfFrame();
        }
    }

    public void StopClickAnimation()
    {
        // Applies the same material choice as PrepareSprite, including to the "_ns" sprites that
        // the pulse skipped.
        foreach (var rndr in SpriteRndrs)
        {
            if (CheckRendererOnOverridedMaterialType(rndr))
            {
                rndr.sharedMaterial = _buidingSpriteMtrl;
            }
            else
            {
                rndr.sharedMaterial = _buidingMtrl;
            }
        }
        StopCoroutine(ClickAnimationCoroutine());
    }

    /// <summary>
    /// True for the main sprite and, on walls only, for the part named "2A"; these use the sprite
    /// material.
    /// </summary>
    private bool CheckRendererOnOverridedMaterialType(Renderer rndr)
    {
        if (rndr == SpriteRndr)
        {
            return true;
        }

        if (BuildingId == (int) DictionaryInfo.SortingBuildingId.Wall && rndr.name == "2A")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Used as a dictionary key; default struct equality compares both string fields by value.
    /// </summary>
    private struct MaterialData
    {
        public string texture;

        public string shader;
    }

    /// <summary>
    /// Static, so all buildings share it; no code in this class removes entries.
    /// </summary>
    private static readonly Dictionary<MaterialData, Material> materialsCache = new Dictionary<MaterialData, Material>();

    /// <summary>
    /// Stores the request; for taverns, troop camps and watch towers the pinn is shown only while
    /// global effects and the local effect flag are also on.
    /// </summary>
    public void EnablePinnEffect(bool enabled)
    {
        _pinnEnabled = enabled;
        if (_pinnEffect == null)
        {
            return;
        }

        if (BuildingId == (int)DictionaryInfo.SortingBuildingId.Tavern || BuildingId == (int)DictionaryInfo.SortingBuildingId.TroopsCamp 
            || BuildingId == (int)DictionaryInfo.SortingBuildingId.WatchTower)
            enabled = enabled && CityView_v2.Instance.ShowEffects && _effectsVisible;

        _pinnEffect.gameObject.SetActive(enabled);
    }

    #endregion Public Methods

    #region Protected Methods
    /// <summary>
    /// Spawns the label under the "lvl" child or the view itself, 100 units in front of the main
    /// sprite. Walls get the middle direction, non-resource buildings other than storage get right,
    /// and the rest get left.
    /// </summary>
    protected virtual void CreateLabel(int level)
    {
        GameObject labelObj = Instantiate(Resources.Load<GameObject>("ViewPrefabs/ViewLabel/ViewLabel_v2")) as GameObject;

        if (labelObj == null)
        {
            return;
        }
        Transform lvlContainer = _buildingObj.transform.FindChild("lvl");
        labelObj.transform.parent = lvlContainer == null ? gameObject.transform : lvlContainer;

        if (!SpriteRndr)
        {
            labelObj.transform.localPosition = new Vector3(0, 0, -100);
        }
        else
        {
            labelObj.transform.localPosition = new Vector3(0, 0, SpriteRndr.gameObject.transform.localPosition.z - 100);
        }


        _label = labelObj.GetComponent<ViewLabel_v2>();
        var levelDirection = LevelDirection.left;

        if (Building.Building != null)
        {
            if (Building.Building.Type == DictionaryInfo.BuildingType.Wall)
                levelDirection = LevelDirection.middle;
            else if (Building.Building.Category != DictionaryInfo.BuildingCategory.Resource && Building.Building.Type != DictionaryInfo.BuildingType.Storage)
                levelDirection = LevelDirection.right;
            else
                levelDirection = LevelDirection.left;
        }


        // Single-level buildings get -1, the same rule PrepareLabel uses.
        if (Building.Building != null && Building.Building.MaxLevel > 1)
        {
            _label.Init(level, levelDirection);
        }
        else
        {
            _label.Init(-1, levelDirection);
        }

    }

    /// <summary>
    /// Placement labels are shown only when the ShowPlacements parameter is on.
    /// </summary>
    protected void Start()
    {

        if (CoreBase.Params.ShowPlacements)
        {
            // Create placement label
            CreatePlacementLabel();
        }
    }

    private void CreatePlacementLabel()
    {
        var labelObj = Instantiate(Resources.Load<GameObject>("ViewPrefabs/ViewLabel/ViewLabel")) as GameObject;

        if (labelObj == null)
            return;
        
        labelObj.name = "placementLabel";
        labelObj.transform.parent = gameObject.transform;
        // Offset from the view's origin, with z left at 0.
        labelObj.transform.localPosition = new Vector3(50, -60);
        var viewLabel = labelObj.GetComponent<ViewLabel>();

        // Shows the building's placement ID rather than its level.
        viewLabel.Init(Building.PlacementId, false);
    }

    #endregion Protected Methods

    #region Private Methods

    /// <summary>
    /// The event arguments are ignored; any queue change makes the view recheck its own state.
    /// </summary>
    private void BuildingQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        UpdateFog();
    }

    // end 
    private void BuildingDestroyChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        UpdateFog();
    }

    /// <summary>
    /// If building is fogged showed flag or not
    /// </summary>
    private void UpdateFog()
    {
        // No entry left: the hammer is removed and visibility restored. Entry present:
        // BuildingProcessEffect adds a hammer if there is none.
        if (Building == null)
        {
            return;
        }

        // This lookup passes Building.CityId and the alliance flag, while BuildingProcessEffect
        // uses the CityId field.
        var queueBuilding = DataHelper.GetQueueBuilding(Building.Key, Building.CityId, Building.IsAllianceBuilding);
        var destroyBuilding = DataHelper.GetDestroyBuilding(Building.Key, Building.CityId);

        var building = queueBuilding != null ? queueBuilding : destroyBuilding;

        if (building == null)
        {
            if (_buildingHammer != null)
            {
                Destroy(_buildingHammer);
                _buildingHammer = null;
                _animationsVisible = true;
                _effectsVisible = true;
                ToggleAnimations();
                ToggleEffects();
            }
        }
        else
        {
            BuildingProcessEffect();
        }
    }

    #endregion Private Methods

    /// <summary>
    /// Set in OnDestroy and read by BuildingLoadedCallback to ignore late load results.
    /// </summary>
    bool _isDestroyed;

    private void OnDestroy()
    {
        _isDestroyed = true;
    }

    /// <summary>
    /// Effects are shown only when the global ShowEffects setting and the local flag are both on.
    /// For three building types the pinn also needs this component to be enabled and _pinnEnabled
    /// to be set.
    /// </summary>
    public void ToggleEffects()
    {
        if (_effects)
        {
            _effects.gameObject.SetActive(CityView_v2.Instance.ShowEffects && _effectsVisible);
        }

        if (BuildingId == (int)DictionaryInfo.SortingBuildingId.Tavern || BuildingId == (int)DictionaryInfo.SortingBuildingId.TroopsCamp
            || BuildingId == (int)DictionaryInfo.SortingBuildingId.WatchTower)
        {
            if (_pinnEffect != null)
            {
                _pinnEffect.gameObject.SetActive(enabled && _pinnEnabled && CityView_v2.Instance.ShowEffects && _effectsVisible);
            }
        }
    }

    /// <summary>
    /// The container is active only when global PlayAnimations, the external unlock and the local
    /// flag are all on. A CityMarchController below it is told first, before the GameObject changes
    /// state.
    /// </summary>
    public void ToggleAnimations()
    {

        var isActive = CityView_v2.Instance.PlayAnimations && _animationsExternalUnlock;

        if (_animations)
        {
            // Utilization animation manager 
           var cm = _animations.GetComponentInChildren<CityMarchController>(true);
            if (cm != null)
            {
                cm.toggleAnimations(isActive && _animationsVisible);
            }

            _animations.gameObject.SetActive(isActive && _animationsVisible);
        }
    
    }

    /// <summary>
    /// Stores the external switch and then reapplies visibility with the other flags.
    /// </summary>
    public void ToggleAnimations(bool isActive)
    {
        _animationsExternalUnlock = isActive;
        ToggleAnimations();
    }
}
