/*
 * Draws one block of the kingdom map and keeps its cells' locations and decor in step with the
 * user's data. Init turns each configured cell's local Index into kingdom coordinates. It picks
 * foreground, decor and background materials from the KingdomInfo grids and passes the coordinates
 * to each KingdomLocation. UpdateDecorVisibility then hides decor that covers a real location.
 * Materials are built on demand and held in three static caches shared by every block, so
 * ClearCache frees them for all blocks at once. Bookmark changes reach the locations through a
 * subscription held only while the component is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class KingdomBlock : MonoBehaviour
{
    /// <summary>
    /// One cell of the block. Index is its position inside the block and is added to the block
    /// offset to get kingdom coordinates. The three components are the visuals and the location
    /// object driven for that cell.
    /// </summary>
    [Serializable]
    public class KingdomBlockConfig
    {
        public KingdomTile Tile;
        public KingdomTile Decor;
        public KingdomLocation Location;

        public Vector2 Index = Vector2.zero;
    }

    public Transform ChildsTransform;
    public List<KingdomBlockConfig> Config = new List<KingdomBlockConfig>();

    /// <summary>
    /// Filled in Awake from Config so the public Set and Clear methods can find a cell by Index.
    /// Looking up an Index that is not in Config throws KeyNotFoundException.
    /// </summary>
    private Dictionary<Vector2, KingdomBlockConfig> _configByIndex = new Dictionary<Vector2, KingdomBlockConfig>();

    /// <summary>
    /// Materials keyed by tile type and shared by all blocks. Each layer has its own cache because
    /// the same tile type gets a different render queue per layer: 1000 background, 1150
    /// foreground, 1300 decor.
    /// </summary>
    private static readonly Dictionary<int, Material> _backgroundMaterialCache = new Dictionary<int, Material>();
    private static readonly Dictionary<int, Material> _decorMaterialCache = new Dictionary<int, Material>();
    private static readonly Dictionary<int, Material> _foregroundMaterialCache = new Dictionary<int, Material>();

    public Material DefaultBackMaterial;

    public KingdomTile BgTile;

    private int tX, tY;
    public int SX, SY;
    public int KingdomId;

    /// <summary>
    /// Kept from Init so UpdateDecorVisibility can reread the decor grid later; null means the
    /// block has no kingdom data.
    /// </summary>
    private KingdomHelper.KingdomInfo _ki;

    void Awake()
    {
        // Dictionary.Add throws if two Config entries share an Index, so every Index must be
        // unique.
        for (int i = 0; i < Config.Count; i++)
        {
            _configByIndex.Add(Config[i].Index, Config[i]);
        }
    }

    /// <summary>
    /// Ignores type and data and refreshes the bookmark state of every cell.
    /// </summary>
    private void BookmarkChanged(UpdateTypes type, List<int> data)
    {
        for (int i = 0; i < Config.Count; i++)
        {
            Config[i].Location.UpdateBookmark();
        }
    }

    private void OnDisable()
    {
        // Paired with the subscription in OnEnable, so a disabled or destroyed block gets no
        // bookmark events and re-enabling does not add a second handler.
        CoreBase.Game.UserManager.BookmarkChanged -= BookmarkChanged;
    }

    private void OnEnable()
    {
        CoreBase.Game.UserManager.BookmarkChanged += BookmarkChanged;
    }

    /// <summary>
    /// Each block spans 4 cells in X and 8 in Y, so the 512 by 1024 cell grids hold 128 by 128
    /// blocks, matching the background grid indexed by xC and yC. For example, xC 3, yC 2 and Index
    /// (1,5) give tX 13 and tY 21.
    /// </summary>
    public void Init(int xC, int yC, int kingdomId, KingdomHelper.KingdomInfo ki)
    {
        _ki = ki;
        this.SX = xC;
        this.SY = yC;

        this.KingdomId = kingdomId;

        // With no kingdom data, only a background for tile type -1 is shown and the children are
        // hidden. The locations are still initialised with the passed kingdomId, while KingdomId
        // itself is set to 0.
        if (ki == null)
        {
            BgTile.SetMaterial(GetBackgroundMaterial(-1));
            this.KingdomId = 0;

            ChildsTransform.gameObject.SetActive(false);
            for (int i = 0; i < Config.Count; i++)
            {
                tX = (int)Config[i].Index.x + (xC * 4);
                tY = (int)Config[i].Index.y + (yC * 8);

                Config[i].Location.Init(tX, tY, kingdomId);
            }
        }
        else
        {
            ChildsTransform.gameObject.SetActive(true);

            for (int i = 0; i < Config.Count; i++)
            {
                tX = (int)Config[i].Index.x + (xC * 4);
                tY = (int)Config[i].Index.y + (yC * 8);

                // Render queues 1150 and 1300 draw decor above foreground, and both above the
                // 1000-queue background.
                int tileType = ki.foreground[tX, tY];
                InitTile(Config[i].Tile, tileType, 1150, _foregroundMaterialCache);

                tileType = ki.decor[tX, tY];
                InitTile(Config[i].Decor, tileType, 1300, _decorMaterialCache);

                Config[i].Location.Init(tX, tY, kingdomId);
            }

            short tt = ki.backgroud[xC, yC];

            BgTile.SetMaterial(GetBackgroundMaterial(tt));

            // Runs after every decor tile has been set up, because it only toggles their active
            // state.
            UpdateDecorVisibility();
        }
    }

    /// <summary>
    /// Tries, in order: the cache, a material built from atlas info, a copy of DefaultBackMaterial
    /// at queue 1000, then the material of the kingdom's default tile backgroud[0,0]. Whatever is
    /// found is cached under the requested type, so later calls skip the lookup.
    /// </summary>
    private Material GetBackgroundMaterial(int tileType)
    {
        Material outMaterial;

        if (_backgroundMaterialCache.TryGetValue(tileType, out outMaterial))
            return outMaterial;

        AtlasHelper.TextureInfo ti = AtlasHelper.LoadInfo(tileType);

        if (ti != null)
        {
            outMaterial = CreateTextureInfoMaterial(ti);
        }
        else if (DefaultBackMaterial)
        {
            outMaterial = new Material(DefaultBackMaterial.shader);
            outMaterial.CopyPropertiesFromMaterial(DefaultBackMaterial);
            outMaterial.renderQueue = 1000;
        }
        else
        {
            KingdomHelper.KingdomInfo ki = KingdomHelper.GetKingdom(this.KingdomId);
            
            if (ki == null)
                return null;
            short defTileType = ki.backgroud[0, 0];

            // Stops the recursion when the default tile itself has no material. This null is not
            // cached, so the path runs again on every call.
            if (tileType == defTileType)
                return null;

            outMaterial = GetBackgroundMaterial(defTileType);
        }

        _backgroundMaterialCache.Add(tileType, outMaterial);

        return outMaterial;
    }

    /// <summary>
    /// Builds an Unlit/Transparent material. With atlas info, the offset and scale select the
    /// tile's region of the shared texture; without it, the material has no texture.
    /// </summary>
    protected virtual Material CreateTextureInfoMaterial(AtlasHelper.TextureInfo ti, int renderQueue = 1000)
    {
        Material outMaterial = new Material(Shader.Find("Unlit/Transparent"));
        outMaterial.renderQueue = renderQueue;
        if (ti != null)
        {
            outMaterial.mainTexture = ti.Texture;
            outMaterial.mainTextureOffset = new Vector2(ti.offsetX, ti.offsetY);
            outMaterial.mainTextureScale = new Vector2(ti.Width, ti.Height);
        }
        return outMaterial;
    }

    /// <summary>
    /// A decor tile stays visible only when none of the cells under its sizeX by sizeY footprint
    /// holds a known world location other than a garrison. The cells are found with CalcCellIndex
    /// from the decor's anchor cell, and the scan stops at the first match.
    /// </summary>
    public void UpdateDecorVisibility()
    {
        // Needs Init to have run with kingdom data and the kingdom to be known to KingdomManager;
        // otherwise no decor changes.
        if (_ki == null || CoreBase.Game.User == null)
            return;

        Data.KingdomData kingdomData;
        if (!CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(KingdomId, out kingdomData))
            return;

        Point point = new Point();
        for (int i = 0; i < Config.Count; i++)
        {
            tX = (int) Config[i].Index.x + (this.SX*4);
            tY = (int) Config[i].Index.y + (this.SY*8);

            int tileType = _ki.decor[tX, tY];

            if (tileType == -1) continue;

            AtlasHelper.TextureInfo ti = AtlasHelper.LoadInfo(tileType);
            if (ti == null) continue;

            bool realiblePoint = false;
            bool otherKingdom = false;

            for (int x = 0; x < ti.sizeX && !realiblePoint; x++)
            {
                for (int y = 0; y < ti.sizeY && !realiblePoint; y++)
                {
                    // Reset for every cell because the wrap steps below shift it toward a
                    // neighbouring kingdom.
                    point.X = kingdomData.Point.X;
                    point.Y = kingdomData.Point.Y;

                    int mX;
                    int mY;
                    // Coordinates outside the 512 by 1024 grid wrap into the adjacent kingdom,
                    // found by stepping the kingdom Point. For example, mX -1 becomes 511 in the
                    // kingdom at X - 1, and mY 1024 becomes 0 at Y + 1.
                    CalcCellIndex(tX, tY, x, y, out mX, out mY);

                    //смена кингдома
                    if (mX < 0)
                    {
                        point.X--;
                        mX = mX + 512;
                        otherKingdom = true;
                    }

                    if (mX > 511)
                    {
                        point.X++;
                        mX = mX - 512;
                        otherKingdom = true;
                    }

                    if (mY < 0)
                    {
                        point.Y--;
                        mY = mY + 1024;
                        otherKingdom = true;
                    }

                    if (mY > 1023)
                    {
                        point.Y++;
                        mY = mY - 1024;
                        otherKingdom = true;
                    }

                    Data.KingdomData ncKingdom;
                    if (otherKingdom)
                    {
                        // A cell in a neighbouring kingdom that is not loaded is skipped, so it
                        // cannot hide the decor.
                        if (!CoreBase.Game.KingdomManager.KingdomsByPoint.TryGetValue(point, out ncKingdom))
                            continue;
                    }
                    else
                    {
                        ncKingdom = kingdomData;
                    }

                    Data.WorldLocationData wmp;
                    if (!CoreBase.Game.User.WorldLocations.TryGetValue(new Point(mX, mY, ncKingdom.KingdomId), out wmp))
                        continue;

                    if (wmp == null)
                        continue;

                    // Garrisons, temporary garrisons and locations without data do not hide decor.
                    if (wmp.Data == null ||
                        wmp.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.GARRISON ||
                        wmp.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.GARRISON_TEMP)
                        continue;

                    realiblePoint = true;
                    break;
                }
            }

            // Turns "a location was found" into "the decor should be shown".
            realiblePoint = !realiblePoint;

            if (Config[i].Decor.gameObject.activeSelf != realiblePoint)
            {
                Config[i].Decor.gameObject.SetActive(realiblePoint);
            }
        }
    }

    private static bool CheckDecorCell(Point kingdomPoint, int mX, int mY)
    {
        if (mX < 0)
            return false;

        Data.KingdomData kingdomData;
        if (!CoreBase.Game.KingdomManager.KingdomsByPoint.TryGetValue(kingdomPoint, out kingdomData))
            return false;

        Data.WorldLocationData wmp;
        if (!CoreBase.Game.User.WorldLocations.TryGetValue(new Point(mX, mY, kingdomData.KingdomId), out wmp))
            return false;

        if (wmp.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.GARRISON ||
            wmp.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.GARRISON_TEMP)
            return false;

        return true;
    }

    /// <summary>
    /// Each offset is added to the row. The column shift is rounded by the parity of the start row
    /// and of the row after the xOffset step. For example, (10,20) with offsets (1,0) gives
    /// (11,21), and with offsets (0,1) gives (10,21).
    /// </summary>
    public static void CalcCellIndex(int x, int y, int xOffset, int yOffset, out int x1, out int y1)
    {
        x1 = x;
        y1 = y;
        y1 += xOffset;

        x1 += Mathf.FloorToInt(((float)xOffset + ((y % 2 == 0) ? 1 : 0)) / 2.0f);
        x1 -= Mathf.CeilToInt(((float)yOffset - ((y1 % 2 == 0) ? 1 : 0)) / 2.0f);

        y1 += yOffset;
    }


    /// <summary>
    /// Type -1 means no tile: the object is hidden and nothing is cached. Otherwise the material
    /// comes from, or is added to, the given cache. A type without atlas info still gets a cached
    /// untextured material and keeps its current scale.
    /// </summary>
    void InitTile(KingdomTile tile, int tileType, int renderQueue, Dictionary<int, Material> cache)
    {
        if (tileType == -1)
        {
            if (tile.gameObject.activeSelf)
            {
                tile.gameObject.SetActive(false);
            }
            return;
        }

        AtlasHelper.TextureInfo tex = AtlasHelper.LoadInfo(tileType);

        Material mat;

        if (!cache.TryGetValue(tileType, out mat))
        {
            mat = CreateTextureInfoMaterial(tex, renderQueue);
            cache.Add(tileType, mat);
        }

        tile.SetMaterial(mat);

        if (tex != null)
        {
            tile.SetScale(tex.Scale);
        }

        if (!tile.gameObject.activeSelf)
        {
            tile.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Destroys the shared materials of all three layers before clearing the maps; a tile still
    /// using one needs Init again to get a new material.
    /// </summary>
    public static void ClearCache()
    {
        foreach (KeyValuePair<int, Material> pair in _backgroundMaterialCache)
        {
            Material.Destroy(pair.Value);
        }

        _backgroundMaterialCache.Clear();

        foreach (KeyValuePair<int, Material> pair in _decorMaterialCache)
        {
            Material.Destroy(pair.Value);
        }

        _decorMaterialCache.Clear();

        foreach (KeyValuePair<int, Material> pair in _foregroundMaterialCache)
        {
            Material.Destroy(pair.Value);
        }

        _foregroundMaterialCache.Clear();
    }

    /// <summary>
    /// Empties the cell's location and reinitialises it at point.X, point.Y, passing point.Z where
    /// Init passes the kingdom id.
    /// </summary>
    public void ClearLocation(Vector2 index, Point point)
    {
        KingdomLocation location = _configByIndex[index].Location;
        location.SetLocation(null);
        location.Init(point.X, point.Y, point.Z);
    }

    public void SetLocation(Vector2 index, Data.LocationData loc)
    {
        _configByIndex[index].Location.SetLocation(loc);
    }

    public void ClearAllianceWall(Vector2 index)
    {
        KingdomLocation location = _configByIndex[index].Location;
        location.SetAllianceWall(null);
    }

    public void SetAllianceWall(Vector2 index, Dictionary<int, WallFlags> loc)
    {
        _configByIndex[index].Location.SetAllianceWall(loc);
    }

    /// <summary>
    /// Clears location and alliance wall data of every cell, leaving tiles and coordinates
    /// unchanged.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < Config.Count; i++)
        {
            Config[i].Location.SetLocation(null);
            Config[i].Location.SetAllianceWall(null);
        }
    }
}
