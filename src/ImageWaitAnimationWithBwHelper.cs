/*
 * Fades an NGUI widget into a black-and-white material while something loads, and fades it back
 * afterwards. AnimationData puts the given material on the widget and remembers the previous
 * material or shader. Its BwFactor writes the shader property and the overlay alpha. StartWaiting
 * raises the factor to 1 and then adds a spinner on top. EndWaiting removes the spinner, lowers
 * the factor to 0 and restores the widget's original look. Each start first stops the data's
 * previous coroutine, so at most one fade runs per data.
 */
using UnityEngine;
using System;
using System.Collections;

public class ImageWaitAnimationWithBwHelper
{
    public class AnimationData
    {
        public IEnumerator Coroutine;
        public GameObject Waiter;
        public UIWidget Widget;
        public UIWidget Overlay;
        private readonly Shader _shaderWas;
        private readonly Material _materialWas;
        private readonly String _propertyName;

        public AnimationData(UIWidget widget, UIWidget overlay, Material bwMaterial, String propertyName, bool isWaiting)
        {
            Widget = widget;
            Overlay = overlay;
            // Only one of the two is saved: the material if the widget has one, otherwise the
            // shader. Clean restores whichever was saved.
            if (widget.material != null)
            {
                _materialWas = widget.material;
            }
            else
            {
                _shaderWas = widget.shader;
            }
            _propertyName = propertyName;
            widget.material = bwMaterial;
            // When isWaiting is true the factor starts at 0, so StartWaiting fades over the full
            // time. When false it starts at 1, already fully faded.
            BwFactor = isWaiting ? 0 : 1;
        }

        public float BwFactor
        {
            get
            {
                return Widget.material.GetFloat(_propertyName);
            }
            set
            {
                Widget.material.SetFloat(_propertyName, value);
                // The value is also written to the draw call's material, when one exists, and
                // MarkAsChanged asks NGUI to refresh the widget.
                if (Widget.drawCall != null && Widget.drawCall.dynamicMaterial != null)
                {
                    Widget.drawCall.dynamicMaterial.SetFloat(_propertyName, value);
                }
                Widget.MarkAsChanged();
                if (Overlay != null)
                {
                    // The overlay alpha is a quarter of the factor; for example, a factor of 1
                    // gives an alpha of 0.25.
                    Overlay.alpha = value * 0.25f;
                }
            }
        }

        public event EmptyHandler OnClean;

        public void Clean()
        {
            Widget.material = null;
            if (_materialWas != null)
            {
                Widget.material = _materialWas;
            }
            else
            {
                Widget.shader = _shaderWas;
            }
            if (OnClean != null) OnClean();
        }
    }

    public static void StartWaiting(AnimationData data, float time, Vector2 animationPosition = new Vector2())
    {
        RestartCoroutine(data, StartWaitingCoroutine(data, time, animationPosition));
    }

    public static void EndWaiting(AnimationData data, float time)
    {
        if (data == null)
        {
            return;
        }

        DestroyWaiter(data);

        RestartCoroutine(data, EndWaitingCoroutine(data, time));
    }

    private static void DestroyWaiter(AnimationData data)
    {
        if (data.Waiter != null)
        {
            UnityEngine.Object.Destroy(data.Waiter);
        }
        data.Waiter = null;
    }

    private static void RestartCoroutine(AnimationData data, IEnumerator coroutine)
    {
        if (data.Coroutine != null)
        {
            Ngui.Instance.StopCoroutine(data.Coroutine);
        }
        data.Coroutine = coroutine;
        Ngui.Instance.StartCoroutine(data.Coroutine);
    }

    /// <summary>
    /// Restores the widget at once, with no fade back, and cancels any fade in progress.
    /// </summary>
    public static void StopAnimation(AnimationData data)
    {
        if (data == null)
        {
            return;
        }

        DestroyWaiter(data);

        if (data.Coroutine != null)
        {
            Ngui.Instance.StopCoroutine(data.Coroutine);
        }
        data.Coroutine = null;

        data.Clean();
    }

    static IEnumerator StartWaitingCoroutine(AnimationData data, float fullTime, Vector2 animationPosition)
    {
        // The remaining time is scaled by how much fade is left, so a restart continues smoothly.
        // Example: fullTime 2 with the factor at 0.5 leaves 1 second, and the first step computes
        // (2 - 1) / 2 = 0.5. With fullTime 0 the loop never runs and the factor jumps straight to
        // 1.
        float time = fullTime * (1f - data.BwFactor);
        while (time > 0f)
        {
            time -= Time.deltaTime;
            if (time < 0f)
            {
                time = 0f;
            }
            data.BwFactor = (fullTime - time) / fullTime;
            yield return null;
        }
        data.BwFactor = 1f;

        if (data.Waiter == null)
        {
            // Placed one depth above the overlay, or above the widget if there is no overlay, so
            // the spinner draws on top. It is created only if none exists yet.
            data.Waiter = ImageWaitAnimationHelper.CreateWaitAnimation(data.Widget, animationPosition, (data.Overlay != null ? data.Overlay.depth : data.Widget.depth) + 1);    
        }

        data.Coroutine = null;
    }

    private static IEnumerator EndWaitingCoroutine(AnimationData data, float fullTime)
    {
        // Mirrors the start: fullTime 2 at factor 0.5 leaves 1 second, and the factor becomes time
        // divided by fullTime.
        float time = fullTime * data.BwFactor;
        while (time > 0f)
        {
            time -= Time.deltaTime;
            if (time < 0f)
            {
                time = 0f;
            }
            data.BwFactor = time / fullTime;
            yield return null;
        }
        data.BwFactor = 0f;
        // The zero factor is shown for one frame before Clean swaps the material back.
        yield return new WaitForEndOfFrame();
        data.Coroutine = null;
        data.Clean();
    }
}
