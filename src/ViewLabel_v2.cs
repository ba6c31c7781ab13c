/*
 * Shows a level badge whose back and number sprites are picked by name from a shared atlas, with a
 * scale that follows the city camera zoom. Awake loads the atlas and the sprite names into static
 * arrays once for all instances. Init, SetLevel and SetCanUpgrade all end in UpdateSprite, so they
 * rely on that cache.
 */
using UnityEngine;
using System.Collections.Generic;

class ViewLabel_v2 : MonoBehaviour
{
    const float scaleCoef = 0.001f;


    #region Unity


    #region Fields


    [SerializeField]
    SpriteRenderer _backRenderer;

    [SerializeField]
    SpriteRenderer _levelRenderer;


    #endregion Fields


    /// <summary>
    /// Static cache shared by every label, filled on the first Awake.
    /// </summary>
    static Sprite[] _sprites;

    static string[] _names;

    DirectionInfo _directionInfo;
    bool _canUpgrade;
    int _level = 1;

    #endregion Unity

    #region Methods

    /// <summary>
    /// The label layer is set, and the shared material's render queue is raised to 4000. This
    /// affects every renderer using the same material.
    /// </summary>
    public void Init(int level, LevelDirection direction = LevelDirection.left)
    {

        _level = level;
        _directionInfo = DirectionInfos[direction];

        UpdateRotation();

        _backRenderer.sortingLayerName = "lvl";
        _backRenderer.sortingOrder = 9001;
        _backRenderer.sharedMaterial.renderQueue = 4000;

        _levelRenderer.sortingLayerName = "lvl";
        _levelRenderer.sortingOrder = 9002;
        _levelRenderer.sharedMaterial.renderQueue = 4000;

        UpdateSprite();
    }

    public void SetLevel(int i)
    {
        _level = i;
        UpdateSprite();
    }

    public void SetCanUpgrade(bool canUpgrade)
    {
        _canUpgrade = canUpgrade;
        UpdateSprite();
    }

    protected virtual void UpdateRotation()
    {
        transform.localRotation = _directionInfo.Rotation;
    }


    #region Unity

    protected virtual void Awake()
    {
        if(_sprites == null)
        {
            _sprites = Resources.LoadAll<Sprite>("Atlases/BuildingLabel");

            _names = new string[_sprites.Length];
            for (int i = 0; i < _names.Length; i++)
            {
                _names[i] = _sprites[i].name;
            }
        }
    }

    protected float _lastZoom = 0f;

    public static float CheatsLabelSize = 0f;

    /// <summary>
    /// Rescales only when the city zoom changes. The scale is zoom × 0.001, so zoom 500 gives 0.5.
    /// A positive CheatsLabelSize replaces the factor with CheatsLabelSize/1000, so a size of 2
    /// gives zoom × 0.002.
    /// </summary>
    protected virtual void Update()
    {
        var zoom = CityView_v2.Instance.currentCameraZoom;
        if (_lastZoom == zoom)
        {
            return;
        }

        _lastZoom = zoom;

        Vector3 scale;
        if (CheatsLabelSize > 0f)
        {
            scale = new Vector3(_lastZoom * (CheatsLabelSize / 1000f), _lastZoom * (CheatsLabelSize / 1000f), 1f);

        }
        else
        {
            scale = new Vector3(_lastZoom * scaleCoef, _lastZoom * scaleCoef, 1f);
        }

        // scale little labels
        transform.localScale = Vector3.Scale(scale, _directionInfo.Scale);
    }

    #endregion Unity

    /// <summary>
    /// A name missing from the atlas leaves the current sprite in place.
    /// </summary>
    void UpdateSprite()
    {
        var i = System.Array.IndexOf(_names, GetBackSpriteName());
        if (i != -1)
        {
            _backRenderer.sprite = _sprites[i];
        }

        i = System.Array.IndexOf(_names, GetLevelSpriteName());
        if (i != -1)
        {
            _levelRenderer.sprite = _sprites[i];
        }
    }

    string GetLevelSpriteName()
    {
        // A level of 12 looks for a sprite named "12".
        return _level.ToString();
    }

    string GetBackSpriteName()
    {
        return _canUpgrade ? "can_upgrade" : "can_not_upgrade";
    }
    #endregion Methods

    #region Types

    /// <summary>
    /// Each of the three directions maps to identity rotation and unit scale, so the direction
    /// passed to Init leaves the rotation and scale unchanged.
    /// </summary>
    static readonly Dictionary<LevelDirection, DirectionInfo> DirectionInfos = new Dictionary<LevelDirection, DirectionInfo>
    {
        {
            LevelDirection.right,
            new DirectionInfo
            {
                Rotation = Quaternion.identity,
                Scale = Vector3.one
            }
        },

        {
            LevelDirection.left,
            new DirectionInfo
            {
                Rotation = Quaternion.identity,
                Scale = Vector3.one
            }
        },
        {
            LevelDirection.middle,
            new DirectionInfo
            {
                Rotation = Quaternion.identity,
                Scale = Vector3.one
            }
        }
    };

    class DirectionInfo
    {
        public Quaternion Rotation;
        public Vector3 Scale;
    }

    #endregion Types
}
