/*
 * Loads and caches the kingdom map grids for each skin and preloads the assets they depend on.
 * PreloadResources fetches each kingdom skin's config plus the two atlas configs into
 * preloadedConfigs, then uses the atlas sizes config to fetch atlas textures into
 * preloadedTextures. KingdomInfo.Load reads only from preloadedConfigs, so preloading must finish
 * first. GetKingdom keeps one KingdomInfo per skin id, so kingdoms that share a skin share the
 * same grids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KingdomHelper
{
    public class KingdomInfo
    {
        /// <summary>
        /// Background has one entry per 4 by 8 block of the 512 by 1024 cell grids.
        /// </summary>
        public short[,] backgroud = new short[128, 128];

        public byte[,] cellType = new byte[512, 1024];

        public short[,] foreground = new short[512, 1024];

        public short[,] decor = new short[512, 1024];

        /// <summary>
        /// Two bytes per short and one per byte: 32768 + 1048576 + 1048576 + 524288 = 2654208
        /// bytes.
        /// </summary>
        const int KINGDOM_INFO_SIZE = 128 * 128 * 2 + 512 * 1024 * 2 + 512 * 1024 * 2 + 512 * 1024;

        public static KingdomInfo Load(int skinId)
        {
            KingdomInfo ki = new KingdomInfo();
            string configName = CONFIGS_PREFIX + skinId;

            TextAsset asset;
            // TryGetValue leaves asset null when the config was never preloaded, so Load returns
            // null rather than loading it.
            preloadedConfigs.TryGetValue(configName, out asset);
            if (asset == null)
                return null;

            byte[] data = asset.bytes;
            // Shorter data returns null; longer data is accepted and its extra bytes are ignored.
            if (data.Length < KINGDOM_INFO_SIZE)
            {
                return null;
            }

            // The sections follow one another as background, foreground, decor, then cell types,
            // which is not the field order. Buffer.BlockCopy copies raw bytes row by row in the
            // platform's byte order, so entry [x, y] of a 512 by 1024 short grid starts (x * 1024
            // + y) * 2 bytes into its section.
            Buffer.BlockCopy(data, 0, ki.backgroud, 0, 128 * 128 * 2);
            Buffer.BlockCopy(data, 128 * 128 * 2, ki.foreground, 0, 512 * 1024 * 2);
            Buffer.BlockCopy(data, 128 * 128 * 2 + 512 * 1024 * 2, ki.decor, 0, 512 * 1024 * 2);
            Buffer.BlockCopy(data, 128 * 128 * 2 + 512 * 1024 * 2 + 512 * 1024 * 2, ki.cellType, 0, 512 * 1024);

            return ki;
        }
    }
    public const string CONFIGS_PREFIX = "resources/world_maps/";
    public const string TETURES_PREFIX = "resources/world_maps/atlases/";
    public const string ATLAS_SIZES_CONFIG = "resources/world_maps/atlas_sizes";
    public const string ATLAS_CONFIG = "resources/world_maps/config_atlases";

    private static readonly Dictionary<int, KingdomInfo> cache = new Dictionary<int, KingdomInfo>();

    public static Dictionary<string, TextAsset> preloadedConfigs = new Dictionary<string, TextAsset>();
    public static Dictionary<string, Texture2D> preloadedTextures = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Throws KeyNotFoundException for a kingdom id that KingdomManager does not know. A null from
    /// Load is cached too, so a missing or short config keeps returning null until ClearCache.
    /// </summary>
    public static KingdomInfo GetKingdom(int kingdomId)
    {
        int skinId = CoreBase.Game.KingdomManager.KingdomsById[kingdomId].SkinId;
        KingdomInfo ki = null;

        if (cache.TryGetValue(skinId, out ki))
            return ki;
        
        ki = KingdomInfo.Load(skinId);

        cache.Add(skinId, ki);

        return ki;
    }

    public static void ClearCache()
    {
        cache.Clear();
        preloadedConfigs.Clear();
        preloadedTextures.Clear();
    }

    public static IEnumerator PreloadResources()
    {
        // Configs come first because PreloadTextures reads the atlas sizes config from
        // preloadedConfigs; without it, no textures are requested.
        yield return PreloadConfigs();
        yield return PreloadTextures();
    }

    private static IEnumerator PreloadTextures()
    {
        if (preloadedConfigs.ContainsKey(ATLAS_SIZES_CONFIG))
        {
            TextAsset conf = preloadedConfigs[ATLAS_SIZES_CONFIG];
            if (conf != null)
            {
                HashSet<string> texturesToPreload = new HashSet<string>();
                string key = string.Empty;

                // Every 8 bytes of the sizes config add one texture key, numbered from 1, so a
                // 40-byte config requests prefix+1 through prefix+5.
                int count = conf.bytes.Length/8;

                for (int i = 1; i <= count; i++)
                {
                    key = TETURES_PREFIX + i;
                    // Keys that already hold a non-null texture are skipped, so a repeat call
                    // fetches only what is missing.
                    if (!preloadedTextures.ContainsKey(key) || preloadedTextures[key] == null)
                    {
                        texturesToPreload.Add(key);
                    }
                }

                yield return PreloadItems(texturesToPreload, preloadedTextures, Bundles.Textures);
            }
        }
    }

    private static IEnumerator PreloadConfigs()
    {
        // A set, so kingdoms that share a skin request its config only once.
        HashSet<string> configsToPreload = new HashSet<string>();
        string key = string.Empty;
        foreach (KeyValuePair<int, Data.KingdomData> kvp in CoreBase.Game.KingdomManager.KingdomsById)
        {
            key = CONFIGS_PREFIX + kvp.Value.SkinId;

            if (!preloadedConfigs.ContainsKey(key) || preloadedConfigs[key] == null)
            {
                configsToPreload.Add(key);
            }
        }

        // These two keys are skipped whenever present, even if their value is null.
        if (!preloadedConfigs.ContainsKey(ATLAS_SIZES_CONFIG))
        {
            configsToPreload.Add(ATLAS_SIZES_CONFIG);
        }

        if (!preloadedConfigs.ContainsKey(ATLAS_CONFIG))
        {
            configsToPreload.Add(ATLAS_CONFIG);
        }

        yield return PreloadItems(configsToPreload, preloadedConfigs, Bundles.Configs);
    }

    /// <summary>
    /// Loads the requests one after another, each yield waiting for that load. The callback stores
    /// the result under the requested key, replacing any null entry, then asks the loader to unload
    /// that asset immediately.
    /// </summary>
    private static IEnumerator PreloadItems<T>(IEnumerable<string> request, Dictionary<string, T> destination, AssetsLoader<T> loader) where T : class
    {
        foreach (string item in request)
        {
            yield return loader.LoadAsset(item, (t) =>
                                                    {
                                                        destination[item] = t;
                                                        loader.UnloadAsset(item, UnloadType.Immediately);
                                                    });
        }
    }
}
