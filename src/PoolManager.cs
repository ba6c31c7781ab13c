/*
 * Keeps reusable UI controls and preloaded prefab resources so they can be handed out again
 * instead of being rebuilt. The lazily created singleton lives on a "Pool" GameObject placed
 * beside the panels root. On Awake it starts PreparePool on PanelManager, which loads the listed
 * prefabs one per frame into a path-keyed cache and, once a language change has been seen,
 * prefills the control pool. AddControl resets and deactivates a control and pushes it onto a
 * stack keyed by its type name; GetControl pops from the same stack and calls Unpooled. With the
 * low memory config fewer resources are loaded and no control is ever stored.
 */
using Veltelix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls pooling of dynamic controls and ui elements
/// </summary>
public class PoolManager : MonoBehaviour
{
    #region Constants

    /// <summary>
    /// Default cap on how many controls one type key may hold; once a stack reaches it, AddControl
    /// cleans and rejects any extra control.
    /// </summary>
    private const int MAX_POOL_COUNT = 60;

    #endregion

    #region Variables & Events

    bool _inited;
    /// <summary>
    /// Set once by LanguageChangedHandler; PreparePool waits for it before creating any controls.
    /// </summary>
    bool _languageLoaded;

    // Resource pool (different controls can reference to same resource)
    private readonly Dictionary<string, Object> _controlResourcePool = new Dictionary<string, Object>();

    // MonoBehaviour pool (robust)
    private readonly Dictionary<string, Stack<DynamicControl>> _pool = new Dictionary<string, Stack<DynamicControl>>();
    /// <summary>
    /// Assigned only by Create; Instance calls Create on first access while this is null.
    /// </summary>
    private static PoolManager _instance = null;

    /// <summary>
    /// Prefab paths that PreparePool loads in this order into the resource cache; with the low
    /// memory config only the first two entries are loaded.
    /// </summary>
    private readonly string[] ControlResourcePoolList = new[]
                                                      {
                                                          "Effects/CityEffects/CityEffects",
                                                          "ViewPrefabs/CellView/CellView",
                                                          "GUI/Dynamics/Controls/ChatPanel/ChatMessage",
                                                          "GUI/Dynamics/Panels/EmptyPanel",
                                                          "GUI/Dynamics/Panels/EmptyDialogWithShading",
                                                          "GUI/Dynamics/Controls/PanelCaption",
                                                          "GUI/Dynamics/Controls/EmptyControlWithBackground",
                                                          "GUI/Dynamics/Controls/BackgroundControl",
                                                          "GUI/Dynamics/Controls/BuildingsStorePanel/BuildingsStoreItem",
                                                          "GUI/Dynamics/Controls/Blocks/Description",
                                                          "GUI/Dynamics/Controls/Blocks/Improve",
                                                          "GUI/Dynamics/Controls/Blocks/Progress",
                                                          "GUI/Dynamics/Controls/Blocks/Requirement",
                                                          "GUI/Dynamics/Controls/Blocks/RequirementItem",
                                                          "GUI/Dynamics/Controls/Blocks/Bonus",
                                                          "GUI/Dynamics/Controls/Blocks/BonusItem",
                                                          "GUI/Dynamics/Controls/BuildingsPanel/RemoveBlock",
                                                          "GUI/Dynamics/Controls/GameItem",
                                                          "GUI/Dynamics/Controls/GameItemBonus",
                                                          "GUI/Dynamics/Controls/GameItemBonusItem",
                                                      };

    #endregion

    #region Properties

    public static PoolManager Instance
    {
        get
        {
            // Creating on demand means the first caller needs PanelManager.Instance and its
            // PanelsRoot to be available already.
            if (_instance == null)
            { 
                Create();
            }

            return _instance;
        }
    }

    public Transform Root
    {
        get
        {
            return transform;
        }
    }

    #endregion

    #region Management methods

    public static void Create()
    {
        var poolObject = new GameObject("Pool");

        // Parents the pool next to the panels root and shifts it 3000 units along negative x, away
        // from the panels' origin.
        poolObject.transform.parent = PanelManager.Instance.PanelsRoot.parent;
        poolObject.transform.localPosition = new Vector3(-3000, 0, 0);
        poolObject.transform.localScale = Vector3.one;

        // AddComponent runs Awake at once, which starts resource loading and subscribes to
        // language changes.
        _instance = poolObject.AddComponent<PoolManager>();
    }

    /// <summary>
    /// Cleans and drops every control in every stack; the type keys stay in the dictionary with
    /// empty stacks, and the resource cache is left untouched.
    /// </summary>
    public void Clean()
    {
        foreach (var pool in _pool)
        {
            var poolRef = pool.Value;
            
            while (poolRef.Count > 0)
            {
                poolRef.Pop().Clean();
            }
        }
    }
    #endregion

    #region Pooling methods

    /// <summary>
    /// Returns true only when the pool takes ownership of the control; on false with non-null
    /// input, the control has already been cleaned and should not be reused by the caller.
    /// </summary>
    public bool AddControl(DynamicControl control, int maxPoolCount = MAX_POOL_COUNT)
    {
        if (control == null)
        {
            return false;
        }

        // With the low memory config nothing is ever pooled: the control is cleaned and rejected.
        if (CoreBase.Params.LowMemoryConfig)
        {
            control.Clean();

            return false;
        }

        // The key is the runtime type's short name without namespace; GetControl<T> looks up
        // typeof(T).Name, so a control is found only by a T with that same short name.
        string key = control.GetType().Name;

        if (!_pool.ContainsKey(key))
        {
            _pool[key] = new Stack<DynamicControl>();
        }

        Stack<DynamicControl> stack = _pool[key];

        // Example: with the default cap of 60, the 61st control of one type is cleaned instead of
        // stored.
        if (stack.Count >= maxPoolCount)
        {
            control.Clean();

            return false;
        }

        // Move to pool root
        if (control.Parent != null)
        {
            control.Parent.RemoveChild(control);
        }
        else
        {
            control.Instance.transform.parent = Root;
        }

        // The Visible flag is left true while the GameObject is deactivated, so a stored control
        // is inactive but not marked hidden when it is taken out again.
        control.Visible = true;

        // Reset to default state
        control.Pooled();
        control.SetPositionAndRect(0, 0, -1, -1, true);

        // Deactivation comes last, after Pooled and the position reset have run on the
        // still-active object.
        control.Instance.SetActive(false);

        stack.Push(control);

        return true;
    }

    /// <summary>
    /// Returns null when no stack exists for typeof(T).Name or the stack is empty; otherwise it
    /// pops the most recently pooled control, calls Unpooled on it and hands ownership to the
    /// caller.
    /// </summary>
    public T GetControl<T>() where T : DynamicControl
    {
        string key = typeof(T).Name;

        if (!_pool.ContainsKey(key))
        {
            return null;
        }

        Stack<DynamicControl> stack = _pool[key];
        T t = stack.Count > 0 ? (stack.Pop() as T) : null;

        if (t != null)
        {
            t.Unpooled();
        }

        return t;
    }

    /// <summary>
    /// Returns null until PreparePool has loaded the path, for any path not in the list, or when T
    /// is not GameObject or one of its base types.
    /// </summary>
    public T GetResource<T>(string path) where T : Object
    {
        Object t;

        _controlResourcePool.TryGetValue(path, out t);

        return t as T;
	}

    #endregion

    #region Callbacks

    void Awake()
    {
        // The loading coroutine runs on PanelManager rather than on this component.
        PanelManager.Instance.StartCoroutine(PreparePool());

        LanguageInitializer.LanguageChanged += LanguageChangedHandler;
    }

    /// <summary>
    /// One-shot: records the first language change and unsubscribes, which releases PreparePool's
    /// wait.
    /// </summary>
    void LanguageChangedHandler()
    {
        _languageLoaded = true;

        LanguageInitializer.LanguageChanged -= LanguageChangedHandler;
    }

    #endregion

    #region Internal methods

    IEnumerator PreparePool()
    {
        yield return new WaitForSeconds(0.1f);

        CoreBase.Log("PreparePool: control resources loading");

        for (int i = 0; i < ControlResourcePoolList.Length; i++)
        {
            // The low memory config stops after indices 0 and 1, the city effects and cell view
            // prefabs.
            if (CoreBase.Params.LowMemoryConfig && i >= 2)
            {
                break;
            }

            string path = ControlResourcePoolList[i];

            var request = Resources.LoadAsync<GameObject>(path);
            // Waits for the asynchronous load; a path that yields no GameObject is logged and
            // skipped without being cached.
            yield return request;

            var res = request.asset as GameObject;

            if (!res)
            {
                CoreBase.LogError("Invalid resource path for pool: {0}", path);

                continue;
            }

            _controlResourcePool[path] = res;

            // An extra frame between loads spreads the work over several frames.
            yield return null;
        }

        CoreBase.LogVerbose("PreparePool: resources loaded");

        // Controls are created only after a language change has been received, so PreparePool
        // stalls here until one arrives.
        while (!_languageLoaded)
        {
            yield return null;
        }

        CoreBase.LogVerbose("PreparePool: start fill pool");

        // One caption control is prefilled; with the low memory config, AddControl cleans it
        // instead of storing it.
        DynamicControl control = new PanelCaptionControl();
        control.InitializeResource();
        AddControl(control, MAX_POOL_COUNT);

        yield return null;

        if (CoreBase.Params.LowMemoryConfig)
        {
            CoreBase.Log("PreparePool: low memory config done");

            yield break;
        }

        // Four store items are built, one per frame, to prefill that type's stack.
        for (int i = 0; i < 4; i++)
        {
            control = new BuildingsStoreItem();
            control.InitializeResource();
            AddControl(control, MAX_POOL_COUNT);

            yield return null;
        }

        yield return null;

        CoreBase.Log("PreparePool: done");
    }

    #endregion
}
