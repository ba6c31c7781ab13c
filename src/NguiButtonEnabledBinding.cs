/*
 * Mirrors a bound boolean onto a button. True enables its collider and UIButton at full sprite
 * alpha; false disables both and dims the sprite to DisableAlpha.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(UIButton))]
[RequireComponent(typeof(UISprite))]
public class NguiButtonEnabledBinding : NguiBooleanBinding
{
    private bool _inited;
    public Collider Collider;
    public UIButton Button;
    public UISprite Sprite;
    public float DisableAlpha = 0.6f;

    protected override void ApplyNewValue(bool newValue)
    {
        TryInit();
        Collider.enabled = newValue;
        Button.enabled = newValue;
        Sprite.alpha = newValue ? 1f : DisableAlpha;
    }

    /// <summary>
    /// Only references left empty in the inspector are filled, from components on this object, and
    /// only on first use.
    /// </summary>
    private void TryInit()
    {
        if (_inited)
        {
            return;
        }

        if (Collider == null)
        {
            Collider = GetComponent<Collider>();
        }

        if (Button == null)
        {
            Button = GetComponent<UIButton>();
        }

        if (Sprite == null)
        {
            Sprite = GetComponent<UISprite>();
        }

        _inited = true;
    }
}
