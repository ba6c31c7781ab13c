/*
 * Adds a black-and-white wait animation to the 2D sprite binding. While the bound value is null,
 * it starts waiting over TimeToBW. Once a sprite arrives, it applies the sprite and ends waiting
 * over TimeFromBW. Both steps go through ImageWaitAnimationWithBwHelper, using one lazily created
 * AnimationData that shares a material built from the "Unlit/BW With Factor" shader. That data is
 * dropped when its OnClean event fires. OnDestroy stops any animation still held and destroys the
 * material.
 */
using EZData;
using UnityEngine;

public class Ngui2DSpriteWithBWChangeBinding : Ngui2DSpriteBinding
{
    private const string MaterialPropertyName = "_BwFactor";

    [SerializeField] protected UIWidget Overlay;
    [SerializeField] protected float TimeToBW;
    [SerializeField] protected float TimeFromBW;

    private ImageWaitAnimationWithBwHelper.AnimationData _animationData;
    private Material _material;

    protected override void SetSprite()
    {
        if (_sprite == null)
        {
            base.SetSprite();
            return;
        }

        if (_sprite.GetValue() != null)
        {
            base.SetSprite();
            CreateAnimationData(false);
            ImageWaitAnimationWithBwHelper.EndWaiting(_animationData, TimeFromBW);
        }
        else
        {
            CreateAnimationData(true);
            ImageWaitAnimationWithBwHelper.StartWaiting(_animationData, TimeToBW);
        }
    }

    private void CreateAnimationData(bool isStartWaiting)
    {
        // An existing AnimationData is reused, so isStartWaiting only affects the instance created
        // first, until OnClean clears it.
        if (_animationData != null)
        {
            return;
        }

        _animationData = new ImageWaitAnimationWithBwHelper.AnimationData(Widget, Overlay, Material, MaterialPropertyName, isStartWaiting);
        _animationData.OnClean += OnAnimationDataCleanHandler;
    }

    Material Material
    {
        get
        {
            if (_material == null)
            {
                _material = new Material(Shader.Find("Unlit/BW With Factor"));
            }
            return _material;
        }
    }

    private void OnAnimationDataCleanHandler()
    {
        if (_animationData == null)
        {
            return;
        }

        _animationData.OnClean -= OnAnimationDataCleanHandler;
        _animationData = null;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The field is cleared before StopAnimation is called, so no later SetSprite can reuse the
        // stopped data.
        var animation = _animationData;

        _animationData = null;

        if (animation != null)
        {
            ImageWaitAnimationWithBwHelper.StopAnimation(animation);
        }

        if (_material != null)
        {
            Destroy(_material);
        }

        _material = null;
    }
}
