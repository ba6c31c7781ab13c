/*
 * Builds the city background from fourteen texture bundles and plays ambient sounds based on where
 * the camera is. Init collects a position and a tile index from each child proxy. LoadMapSprites
 * loads the textures one at a time and turns each into a sprite. CreateMapSprites makes one
 * SpriteRenderer per proxy, but only after every texture has arrived. AssignSprites then gives
 * each renderer the sprite whose index equals its proxy's enum value. The two Check methods switch
 * the waterfall and barracks sounds from camera position and zoom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Data;

public class CityViewImpl : CityView_v2
{
    private bool _lockLoadMapSprites;
    public List<Sprite> BackSprites;
    public Dictionary<string, Texture2D> preloadedMapTextures = new Dictionary<string, Texture2D>();
    private List<CityViewSpriteProxy.Info> _mapSpritesInfo = new List<CityViewSpriteProxy.Info>();

    /// <summary>
    /// The order here must match CityViewSpriteProxy.SpriteNames, because an enum value is used as
    /// an index into the sprites loaded from this list.
    /// </summary>
    private static string[] _mapPaths = new string[14]
    {
        "resources/city_map/City_Map_BL.unity3d",
        "resources/city_map/City_Map_BR.unity3d",
        "resources/city_map/City_Map_TL.unity3d",
        "resources/city_map/City_Map_TR.unity3d",
        "resources/city_map/City_Map_L0.unity3d",
        "resources/city_map/City_Map_L1.unity3d",
        "resources/city_map/City_Map_L2.unity3d",
        "resources/city_map/City_Map_L3.unity3d",
        "resources/city_map/City_Map_L4.unity3d",
        "resources/city_map/City_Map_R0.unity3d",
        "resources/city_map/City_Map_R1.unity3d",
        "resources/city_map/City_Map_R2.unity3d",
        "resources/city_map/City_Map_R3.unity3d",
        "resources/city_map/City_Map_R4.unity3d"
    };

    public override bool IsSpritesExist
    {
        // True once every path has delivered a texture.
        get { return preloadedMapTextures.Count == _mapPaths.Length; }
    }

    protected override IEnumerator LoadMapSprites()
    {
        // if is ready
        if (preloadedMapTextures.Count == _mapPaths.Length)
        {
            yield break;
        }

        // preload textures
        BackSprites = new List<Sprite>();
        // Each path waits for its callback before the next one is requested, which keeps
        // BackSprites in the same order as _mapPaths.
        for (int j = 0; j < _mapPaths.Length; j++)
        {
            string path = _mapPaths[j];

            Bundles.Textures
                .Load(new LoadWaiter<Texture2D>
                {
                    Preload = false,
                    sender = CityView_v2.Instance,
                    Callback = delegate(Texture2D texture)
                    {
                        preloadedMapTextures.Add(path, texture);
                        // Pivot (0, 1) anchors the sprite at its top-left corner, and 1 pixel per
                        // unit makes each texel one world unit.
                        var img = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 1), 1f);
                        BackSprites.Add(img);
                        Bundles.Textures.UnloadAsset(path);
                    }
                }, path, false, 1);

            while (!preloadedMapTextures.ContainsKey(path)) yield return new WaitForEndOfFrame();
        }
    }

    protected override void CreateMapSprites()
    {
        if (_mapPartMaterial == null)
        {
            // Created once and reused for every tile; render queue 2000 is Unity's geometry queue.
            _mapPartMaterial = new Material(Shader.Find("Sprites/Default"));
            _mapPartMaterial.renderQueue = 2000;
        }

        // Runs only while the renderer list is empty, so repeated calls do not create a second set
        // of tiles.
        if (_mapSpriteRenderers != null && _citySkinMaterial != null && _mapSpriteRenderers.Count == 0)
        {
            // Builds nothing until all fourteen textures are loaded; a later call retries.
            if (preloadedMapTextures.Count != _mapPaths.Length) return;

            for (int i = 0; i < _mapSpritesInfo.Count; i++)
            {
                var info = _mapSpritesInfo[i];

                GameObject go = new GameObject("Sprite_" + info.sprite);
                var sr = go.AddComponent<SpriteRenderer>();
                sr.GetComponent<Renderer>().sharedMaterial = _mapPartMaterial;
                // Order -1 draws the tiles behind sprites left at the default order 0 in the same
                // sorting layer.
                sr.sortingOrder = -1;
                // On a new object with no parent this sets the world position, and assigning the
                // parent afterwards keeps it, so each tile lands where its proxy stood.
                sr.transform.localPosition = info.pos;
                sr.transform.parent = _citySkinMaterial.transform;
                _mapSpriteRenderers.Add(sr);
            }
        }
    }

    protected override void CreateMapSpritesOptional()
    {
        CreateMapSprites();
    }

    protected override void ClearMapRenderersOptional()
    {
        if (_mapSpriteRenderers != null)
        {
            // Only the list is emptied, which lets the next CreateMapSprites call build a fresh
            // set.
            _mapSpriteRenderers.Clear();
        }
    }

    protected override void AssignSprites()
    {
        if (_mapSpriteRenderers == null || _mapSpriteRenderers.Count == 0) return;
        for (int i = 0; i < _mapSpritesInfo.Count; i++)
        {
            // Renderers were created in _mapSpritesInfo order, so index i pairs them; a proxy set
            // to City_Map_L0 (value 4) gets BackSprites[4], the texture from City_Map_L0.unity3d.
            _mapSpriteRenderers[i].sprite = BackSprites[_mapSpritesInfo[i].spriteCount];
        }
    }

    protected override void UnloadMapSprites()
    {
        base.UnloadMapSprites();
    }

    protected override void CheckWaterfallSound()
    {
        // Only below half the maximum zoom, e.g. under 5 for a maximum of 10; inside x in (2400,
        // 3300] and y in (-2500, -1800] the sound plays, so a camera at (3000, -2000) hears it.
        if (currentCameraZoom < _maximumZoom / 2f)
        {
            if (CurrentCameraPosition.y <= -1800f &&
                CurrentCameraPosition.y > -2500f &&
                CurrentCameraPosition.x <= 3300f &&
                CurrentCameraPosition.x > 2400f)
            {
                SoundManager.Instance.PlayWaterfallSound();
            }
            else
            {
                SoundManager.Instance.StopWaterfallSound();
            }
        }
        else
        {
            SoundManager.Instance.StopWaterfallSound();
        }
    }

    protected override void CheckBarracksSound()
    {
        bool isBarracksNear = false;

        // A tighter zoom limit than the waterfall: with a maximum of 10 the zoom must be under 4.
        if (currentCameraZoom < (_maximumZoom / 2.5))
        {
            int up = 350;
            CityData currentCity = CoreBase.Game.User.CurrentCity;

            foreach (var buildingData in currentCity.Buildings)
            {
                // Only buildings whose Id is 11 are considered.
                if (buildingData.Value.Id != 11) continue;

                // Grid Y is negated to compare with camera y; for a placement at (1000, 500) the
                // camera must have x in (650, 1350] and y in (-850, -150).
                Point p = currentCity.Skin.Grid[buildingData.Value.PlacementId];
                if (CurrentCameraPosition.y > -p.Y - up &&
                    CurrentCameraPosition.y < -p.Y + up &&
                    CurrentCameraPosition.x <= p.X + up &&
                    CurrentCameraPosition.x > p.X - up)
                {
                    isBarracksNear = true;
                    // One nearby match is enough.
                    break;
                }
            }
        }

        if (isBarracksNear)
        {
            SoundManager.Instance.PlayBarracksSound();
        }
        else
        {
            // Stop is called on every check that finds nothing, including when zoomed out.
            SoundManager.Instance.StopBarracksSound();
        }
    }

    public override void Init()
    {
        // With no stored water preference the water defaults to shown; this is set before
        // base.Init runs.
        if (!PlayerPrefs.HasKey(IS_WATER_KEY))
        {
            _showWater = true;
        }
        base.Init();
        // GetComponentsInChildren skips inactive objects by default, so a disabled proxy produces
        // no tile.
        var proxies = transform.GetComponentsInChildren<CityViewSpriteProxy>();

        CoreBase.Log("Proxy");
        foreach (var proxy in proxies)
        {
            _mapSpritesInfo.Add(proxy.GetInfo());
        }
    }
}
