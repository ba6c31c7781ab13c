/*
 * Static access point for the asset loaders: each loader property creates its own GameObject
 * carrying the loader component on first use and returns that component afterwards. It also holds
 * the shared state the loaders read: the file map Load checks, the root path, and the AllowLoad
 * switch that running loads poll. Clean and FlushUnloading pass the call on to the loaders.
 */
using BundleCaching;
using UnityEngine;
using System.Collections.Generic;

public class Bundles
{
    private static string _rootPath = string.Empty;
	public static string RootPath
	{
		get
		{
			return _rootPath;
		}
		set
		{
			// Also sets BundleCache.RootUrlPath, keeping both in step.
			_rootPath = value;
			BundleCache.RootUrlPath = _rootPath;
		}
	}
	/// <summary>
	/// Checked by LoadBundleCoroutine_v2 after its first frame and while it waits for a bundle;
	/// false makes those loads finish with default(T).
	/// </summary>
	public static bool AllowLoad { get; set; }
	/// <summary>
	/// Waiters is static per closed generic type, so this sees loads of these five types whichever
	/// component started them.
	/// </summary>
	public static bool LoadingInProgress { get { return AssetsLoader<Sprite>.Waiters.Count > 0 || AssetsLoader<TextAsset>.Waiters.Count > 0 || AssetsLoader<Sprite[]>.Waiters.Count > 0 || AssetsLoader<AudioClip>.Waiters.Count > 0 || AssetsLoader<Texture2D>.Waiters.Count > 0; } }

    /// <summary>
    /// While null, AssetsLoader.Load and LoadAsset do nothing.
    /// </summary>
    public static Dictionary<string, FileDefinition> Files;

    public static bool IsPreloadDone = false;

    static SoundsLoader		_soundsLoader;
    static SpriteSheetLoader _animationsLoader;
    static SpriteSheetLoader _atlasesLoader;
    static SpritesLoader _spritesLoader;
    static ConfigsLoader	_configsLoader;
    static TexturesLoader	_texturesLoader;
    static PrefabsLoader	_prefabsLoader;
    
    static BundlesPreloader _preloader;

    public static SoundsLoader Sounds
    {
        get
        {
            // Unity's == null is also true for a destroyed component, so the loader is then
            // recreated on a new GameObject.
            if (_soundsLoader == null)
            {
                var gameObject = new GameObject("SoundsLoader");
                gameObject.transform.position.Set(0.0f, 0.0f, 0.0f);
                _soundsLoader = gameObject.AddComponent<SoundsLoader>();
            }

            return _soundsLoader;
        }
    }

    public static SpriteSheetLoader Animations
    {
        get
        {
            // Animations and Atlases are two separate components of the same type, each on its own
            // GameObject.
            if (_animationsLoader == null)
            {
                var gameObject = new GameObject("AnimationsLoader");
                gameObject.transform.position.Set(0.0f, 0.0f, 0.0f);
                _animationsLoader = gameObject.AddComponent<SpriteSheetLoader>();
            }

            return _animationsLoader;
        }
    }

    public static SpriteSheetLoader Atlases
    {
        get
        {
            if (_atlasesLoader == null)
            {
                var gameObject = new GameObject("AtlasesLoader");
                gameObject.transform.position.Set(0.0f, 0.0f, 0.0f);
                _atlasesLoader = gameObject.AddComponent<SpriteSheetLoader>();
            }

            return _atlasesLoader;
        }
    }
    
    public static SpritesLoader Sprites
    {
        get
        {
            if (_spritesLoader == null)
            {
                var gameObject = new GameObject("SpritesLoader");
                gameObject.transform.position.Set(0.0f, 0.0f, 0.0f);
                _spritesLoader = gameObject.AddComponent<SpritesLoader>();
            }

            return _spritesLoader;
        }
    }

    public static ConfigsLoader Configs
    {
        get
        {
            if (_configsLoader == null)
            {
                var gameObject = new GameObject("ConfigsLoader");
                gameObject.transform.position.Set(0.0f, 0.0f, 0.0f);
                _configsLoader = gameObject.AddComponent<ConfigsLoader>();
            }

            return _configsLoader;
        }
    }

    public static TexturesLoader Textures
    {
        get
        {
            if (_texturesLoader == null)
            {
                var gameObject = new GameObject("TexturesLoader");
                gameObject.transform.position.Set(0.0f, 0.0f, 0.0f);
                _texturesLoader = gameObject.AddComponent<TexturesLoader>();
            }

            return _texturesLoader;
        }
    }

    public static PrefabsLoader Prefabs
    {
        get
        {
            if (_prefabsLoader == null)
            {
                var gameObject = new GameObject("PrefabsLoader");
                gameObject.transform.position.Set(0.0f, 0.0f, 0.0f);
                _prefabsLoader = gameObject.AddComponent<PrefabsLoader>();
            }

            return _prefabsLoader;
        }
    }

    public static BundlesPreloader Preloader
    {
        get
        {
            if (_preloader == null)
            {
                var gameObject = new GameObject("Preloader");
                gameObject.transform.position.Set(0.0f, 0.0f, 0.0f);
                _preloader = gameObject.AddComponent<BundlesPreloader>();
            }

            return _preloader;
        }
    }
    

    public static void Clean()
    {
        // Turned off first so that loads still running stop at their next check and don't store
        // assets into the maps being cleared.
        AllowLoad = false;
        Sounds.Clean();
        Animations.Clean();
        Sprites.Clean();
        Configs.Clean();
        Textures.Clean();
        Prefabs.Clean();

        // Cancels the pending delayed sweep, since the unload below runs directly.
        Helper.StopWait("AssetsLoader.Unload");
        CoreBase.GCCollect();
        CoreBase.UnloadUnusedAssets();
    }

    public static void FlushUnloading()
    {
        // Drops every marked asset now, whatever its timeout.
        Sounds.FlushUnloading();
        Animations.FlushUnloading();
        Sprites.FlushUnloading();
        Configs.FlushUnloading();
        Textures.FlushUnloading();
        Prefabs.FlushUnloading();
    }
}
