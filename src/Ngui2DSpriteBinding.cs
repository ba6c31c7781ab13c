/*
 * Binds a Sprite property, found through the data context at Path, to the UI2DSprite on the same
 * object. Bind subscribes OnChange to the property and Unbind removes that handler. Each change,
 * and each OnEnable, leads to SetSprite, which assigns the sprite and sets the widget's aspect
 * ratio from the sprite's rect. When the object is active, or a reference is missing, the update
 * is deferred to the end of the frame by a coroutine started on Ngui.Instance.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("NGUI/NData/2DSprite Binding")]
public class Ngui2DSpriteBinding : NguiImageBinding
{
    protected EZData.Property<Sprite> _sprite;
    protected UI2DSprite _ui2DSprite;

    protected override UIWidget Widget
    {
        get { return _ui2DSprite; }
    }

    protected override bool HasValue
    {
        get { return _sprite != null && _sprite.GetValue() != null; }
    }

    private float width;
    private float height;

    public UIWidget.AspectRatioSource aspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;

    public override void Awake()
    {
        base.Awake();
        _ui2DSprite = gameObject.GetComponent<UI2DSprite>();
        if (_ui2DSprite)
        {
            // The authored widget size is kept so SetSprite still has a ratio to use when the
            // bound value is null.
            width = _ui2DSprite.width;
            height = _ui2DSprite.height;
        }
        else
        {
            CoreBase.LogError("Ngui2DSpriteBinding can't find UI2DSprite component: {0}", this);
        }
    }
	
    protected virtual void OnEnable()
    {
        StartCoroutine(SetSpriteOnEndOfFrame());
    }

    protected override void Unbind()
    {
        base.Unbind();
        if (_sprite != null)
        {
            _sprite.OnChange -= OnChange;
        }
        _sprite = null;
    }

    protected override void Bind()
    {
        base.Bind();
        NguiDataContext context = GetContext(Path);

        if (context == null)
        {
            Debug.LogWarning("NguiTexture.UpdateBinding - context is null");
            return;
        }

        _sprite = context.FindProperty<Sprite>(Path, this);
        if (_sprite != null)
        {
            _sprite.OnChange += OnChange;
        }
    }

    protected override void OnChange()
    {
        base.OnChange();
        // The sprite is applied at once only when the object is inactive and both the widget and
        // the property exist. Otherwise the end-of-frame coroutine applies it and checks both
        // references for null again first.
        if (gameObject.activeInHierarchy || _ui2DSprite == null || _sprite == null)
        {
            Ngui.Instance.StartCoroutine(SetSpriteOnEndOfFrame());
        }
        else
        {
            SetSprite();
        }
    }

    private IEnumerator SetSpriteOnEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        if (_ui2DSprite != null && _sprite != null)
        {
            SetSprite();
        }
    }

    protected virtual void SetSprite()
    {
        float w = width;
        float h = height;

        Sprite newSprite = _sprite.GetValue();
        if (newSprite != null)
        {
            w = newSprite.rect.width;
            h = newSprite.rect.height;
        }

        // A zero height gives a ratio of 1 instead of dividing by zero. For example, a 200x100
        // rect gives 2.
        float newAspectRatio = h == 0 ? 1f : w / h;
        _ui2DSprite.sprite2D = _sprite.GetValue();
        _ui2DSprite.aspectRatio = newAspectRatio;
        _ui2DSprite.keepAspectRatio = aspectRatio;
    }
}
