/*
 * Shows a wait animation on the widget while the bound image has no value, and removes it once a
 * value arrives or the component is disabled or destroyed. Start and OnEnable try to start it when
 * PlayWaitAnimation is set and the widget is enabled. OnChange and the per-frame Update both
 * re-check through UpdateWaitAnimation. The handle in _waitAnimation is the shared state:
 * StartWaitAnimation starts nothing while that handle still holds a running animation or
 * coroutine.
 */
using UnityEngine;
public abstract class NguiImageBinding : NguiBinding
{
    protected abstract UIWidget Widget { get; }
    public bool PlayWaitAnimation = false;
    public Vector2 WaitAnimationPosition = Vector2.zero;
    protected abstract bool HasValue { get; }
    private ImageWaitAnimationHelper.AnimationData _waitAnimation = null;
    /// <summary>
    /// Unity calls OnEnable before Start on first activation, so this flag keeps OnEnable from
    /// starting the animation until Start has run.
    /// </summary>
    private bool _isStarted = false;

    public override void Start()
    {
        base.Start();
        if (PlayWaitAnimation)
        {
            if (Widget && Widget.enabled)
            {
				StartWaitAnimation();
            }
        }
        
        _isStarted = true;
    }

    void OnEnable()
    {
        if (!_isStarted)
        {
            return;
        }

        if (PlayWaitAnimation)
        {
            if (Widget && Widget.enabled)
            {
				StartWaitAnimation();
            }
        }
    }

    void OnDisable()
    {
        // Only the handle is released here; OnEnable starts a new animation if the image still has
        // no value.
        ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
        _waitAnimation = null;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        StopWaitAnimation();
    }

    protected override void OnChange()
    {
        base.OnChange();
        if (!PlayWaitAnimation)
        {
            return;
        }
        UpdateWaitAnimation();
    }

    protected virtual void Update()
    {
        if (!PlayWaitAnimation)
        {
            return;
        }

        UpdateWaitAnimation();
    }

    void UpdateWaitAnimation()
    {
        // Starts only while there is no value and the widget is enabled; in every other case it
        // stops. For example, once HasValue turns true, the next Update removes the animation.
        if (!HasValue && Widget && Widget.enabled)
        {
			StartWaitAnimation();
        }
        else
        {
			StopWaitAnimation();
        }
    }

    protected virtual void StartWaitAnimation()
    {
        if (!PlayWaitAnimation || Widget == null || HasValue)
        {
            return;
        }

        // Nothing starts on an inactive object; OnEnable retries once it becomes active.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (_waitAnimation != null)
        {
            // A handle whose Animation and Coroutine are both null counts as finished and is
            // replaced below.
            if (_waitAnimation.Animation != null || _waitAnimation.Coroutine != null)
            {
                return;
            }
        }

        _waitAnimation = ImageWaitAnimationHelper.StartAnimation(Widget, WaitAnimationPosition);
    }

    protected virtual void StopWaitAnimation()
    {
        ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
        _waitAnimation = null;
    }
}
