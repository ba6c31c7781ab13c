/*
 * Looks up texture regions in packed world-map atlases from two preloaded binary configs. The
 * static methods lazily resolve one shared instance through IoCSetup and forward to virtual
 * Internal methods, so a subclass can change loading or parsing. LoadInfo loads the configs on
 * first use and memoizes each result, including null for indexes outside the config. Atlas
 * textures, atlas sizes and texture records live in static dictionaries shared through the static
 * members.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AtlasHelper
{
    protected static AtlasHelper Instance;

    /// <summary>
    /// Byte stride of one texture record in atlasConfig.
    /// </summary>
    protected int TEXTURE_INFO_SIZE = 20;

    private static Dictionary<int, AtlasInfo> loadedAtlasSizes = new Dictionary<int, AtlasInfo>();
    private static Dictionary<int, Texture2D> loadedAtlasesCache = new Dictionary<int, Texture2D>();
    private static Dictionary<int, TextureInfo> cache = new Dictionary<int, TextureInfo>();
    protected static byte[] atlasConfig = null;
    protected static byte[] atlasSizes = null;

    public class TextureInfo
    {
        public Texture2D Texture;
        public float offsetX, offsetY, Width = 1, Height = 1;
        public int sizeX, sizeY;
        public bool isWater;
        /// <summary>
        /// Filled by LoadInfoInternal from AtlasInfo.GetRelativeSize; stays one until then.
        /// </summary>
        public Vector2 Scale = Vector2.one;

        public TextureInfo(Texture2D t, float x, float y, float w, float h, int xs, int ys)
        {
            Texture = t;
            offsetX = x;
            offsetY = y;
            Width = w;
            Height = h;
            sizeX = xs;
            sizeY = ys;
        }
    }

    public class AtlasInfo
    {
        public int Width;
        public int Height;

        /// <summary>
        /// When both atlas dimensions are known, scales the region's fractional size by atlas
        /// pixels / 256, e.g. a 1024-pixel-wide atlas with Width 0.25 gives 1024 / 256 * 0.25 = 1;
        /// otherwise it falls back to the byte sizes stored in the record.
        /// </summary>
        public Vector2 GetRelativeSize(TextureInfo textureinfo)
        {
            return Width > 0 && Height > 0
                ? new Vector2(Width / 256f * textureinfo.Width, Height / 256f * textureinfo.Height)
                : new Vector2(textureinfo.sizeX, textureinfo.sizeY);
        }
    }

    /// <summary>
    /// Only the first call resolves the instance and runs CreateInternal; later calls return at
    /// once.
    /// </summary>
    public static void Create()
    {
        if(Instance != null)
        {
            return;
        }

        Instance = IoCSetup.Resolve<AtlasHelper>();
        Instance.CreateInternal();
    }

    public static void Init()
    {
        Create();

        Instance.InitInternal();
    }

    public static TextureInfo LoadInfo(int index)
    {
        Create();

        return Instance.LoadInfoInternal(index);
    }

    public static void ClearCache()
    {
        Create();

        Instance.ClearCacheInternal();
    }

    protected virtual void CreateInternal()
    {

    }

    protected virtual void InitInternal()
    {
        TextAsset config;
        KingdomHelper.preloadedConfigs.TryGetValue("resources/world_maps/config_atlases", out config);
        // Missing configs become empty arrays, not null, so LoadInfoInternal does not call Init
        // again and every lookup then yields null.
        atlasConfig = config == null ? new byte[0] : config.bytes;

        TextAsset sizes;
        KingdomHelper.preloadedConfigs.TryGetValue("resources/world_maps/atlas_sizes", out sizes);
        atlasSizes = sizes == null ? new byte[0] :  sizes.bytes;
    }

    protected virtual TextureInfo LoadInfoInternal(int index)
    {
        if(atlasConfig == null)
        {
            Init();
        }

        TextureInfo info = null;
        if(cache.TryGetValue(index, out info))
        {
            return info;
        }

        // Each 20-byte record holds the atlas index as UInt16 at 0, sizeX and sizeY as bytes at 2
        // and 3, then four floats at 4, 8, 12 and 16 for offsetX, offsetY, Width and Height, read
        // by BitConverter in the platform byte order; index 3 starts at byte 60.
        int indexOffset = TEXTURE_INFO_SIZE * index;

        // A negative index or a record that would run past the array end is cached as null, so
        // repeated misses skip this check.
        if (atlasConfig.Length - indexOffset < 20 || indexOffset < 0)
        {
            cache.Add(index, null);
            return null;
        }

        var atlasIndex = BitConverter.ToUInt16(atlasConfig, indexOffset);
        Texture2D atlas;
        if (!loadedAtlasesCache.TryGetValue(atlasIndex, out atlas))
        {
            var key = "resources/world_maps/atlases/" + atlasIndex.ToString();
            
            // A missing texture is stored as null too, so the lookup is not retried until
            // ClearCache.
            KingdomHelper.preloadedTextures.TryGetValue(key, out atlas);

            loadedAtlasesCache.Add(atlasIndex, atlas);
        }

        AtlasInfo atlasInfo;
        if (!loadedAtlasSizes.TryGetValue(atlasIndex, out atlasInfo))
        {
            var w = 0;
            var h = 0;
            
            // atlas_sizes holds two Int32 values (width, height) per atlas, with atlas 1 at byte
            // 0; atlas 3 reads bytes 16 to 23. An absent entry leaves 0 by 0, which makes
            // GetRelativeSize use the record's own sizes.
            var offset = (atlasIndex - 1) * 8;
            
            if (atlasSizes != null && atlasSizes.Length >= offset + 8)
            {
                w = BitConverter.ToInt32(atlasSizes, offset);
                h = BitConverter.ToInt32(atlasSizes, offset + 4);
            }

            atlasInfo = new AtlasInfo() {Width = w, Height = h};
            
            loadedAtlasSizes.Add(atlasIndex, atlasInfo);
        }

        info = ReadTextureInfo(atlas, atlasConfig, indexOffset);

        info.Scale = atlasInfo.GetRelativeSize(info);

        cache.Add(index, info);

        return info;
    }

    protected virtual TextureInfo ReadTextureInfo(Texture2D atlas, byte[] atlasConfig, int indexOffset)
    {
        return new TextureInfo(atlas,
            BitConverter.ToSingle(atlasConfig, indexOffset + 4),
            BitConverter.ToSingle(atlasConfig, indexOffset + 8),
            BitConverter.ToSingle(atlasConfig, indexOffset + 12),
            BitConverter.ToSingle(atlasConfig, indexOffset + 16),
            atlasConfig[indexOffset + 2],
            atlasConfig[indexOffset + 3]);
    }

    /// <summary>
    /// Atlas sizes and the config bytes survive a clear; only textures and texture records are
    /// reloaded.
    /// </summary>
    protected virtual void ClearCacheInternal()
    {
        loadedAtlasesCache.Clear();
        cache.Clear();
    }
}
