/*
 * Slides a movable panel between a shown and a hidden local position when PanelManager reports
 * that the outdoor view enters or leaves fullscreen. Init subscribes the handler, which picks one
 * of two methods. Each one cancels any running tween and starts a new TweenPosition from the
 * current position to the target from the virtual GetHidePosition or GetShowPosition. The
 * _isFullscreened flag records the last requested direction so that repeats are skipped, and a
 * forced move takes zero time.
 */
using System;
using UnityEngine;

public class OutdoorMapControl : Control 
{
    #region Constants
    /// <summary>
    /// Seconds an unforced slide takes; forced slides use zero instead.
    /// </summary>
    private const float Delay = 0.4f;
    #endregion

    #region Private fields
    /// <summary>
    /// The TweenPosition now moving the panel, or null; one is added per slide and destroyed when
    /// the slide ends or is cancelled.
    /// </summary>
    private TweenPosition _tweener;
    /// <summary>
    /// Set when a hide slide starts and cleared when a show slide starts, so a second identical
    /// request can be skipped.
    /// </summary>
    private bool _isFullscreened;

    private readonly EZData.Property<GameObject> _privatePanelMovableProperty = new EZData.Property<GameObject>();
    #endregion

    #region Public fields
    /// <summary>
    /// The curve runs from 0 to 1, leaving with slope 1 and arriving with slope 0, so the panel
    /// slows down as it reaches its target.
    /// </summary>
    public AnimationCurve ExpandCurve = new AnimationCurve(new Keyframe[]
                                                                {
                                                                    new Keyframe(0, 0, 0, 1),
                                                                    new Keyframe(1, 1, 1, 0)
                                                                });
    #endregion

    #region Public properties
    public EZData.Property<GameObject> PanelMovableProperty
    {
        get { return _privatePanelMovableProperty; }
    }

    public GameObject PanelMovable
    {
        get { return PanelMovableProperty.GetValue(); }
        set { PanelMovableProperty.SetValue(value); }
    }
    #endregion

    #region Control
    public override void Init()
    {
        base.Init();
        // The handler is attached here, so no slide happens before Init has run.
        PanelManager.Instance.OutdoorFullscreenChanged += OutdoorFullscreenChangedHandler;
    }
    #endregion

    #region Private methods
    private void FullScreenWithAnimation(bool forced)
    {
        // Without an object to move, the request is dropped and _isFullscreened is left unchanged.
        if (GetGameObject() == null)
        {
            return;
        }
        // This check ignores forced, so a forced hide while already hidden does nothing.
        if (_isFullscreened)
        {
            return;
        }
        _isFullscreened = true;
        // Stops a slide still in progress so two TweenPosition components never drive the same
        // transform; the new slide starts wherever the old one stopped.
        CleanTween();
        Tween(GetGameObject().transform.localPosition, GetHidePosition(), ExpandCurve, forced, OnTweenFinished);
    }

    private void FullScreenWithAnimationBack(bool forced)
    {
        if (GetGameObject() == null)
        {
            return;
        }
        // A forced return runs even when the panel is already shown, which lets
        // ResetToShowPosition snap it back whatever the state.
        if (!_isFullscreened && !forced)
        {
            return;
        }
        _isFullscreened = false;
        CleanTween();
        Tween(
            GetGameObject().transform.localPosition, 
            GetShowPosition(), 
            ExpandCurve, 
            forced,
            OnTweenFinished);
    }

    /// <summary>
    /// Adds a fresh TweenPosition to the panel; with forced true the duration is 0, so it jumps
    /// straight to the target. The finish callback runs the optional action, then destroys the
    /// component and clears _tweener.
    /// </summary>
    private void Tween(
        Vector3 from, 
        Vector3 to, 
        AnimationCurve curve, 
        bool forced, 
        Action finished = null)
    {
        _tweener = GetGameObject().AddComponent<TweenPosition>();
        _tweener.duration = forced ? 0 : Delay;
        _tweener.animationCurve = curve;
        _tweener.from = from;
        _tweener.to = to;
        _tweener.onFinished.Add(new EventDelegate(() =>
            {
                if (finished != null)
                {
                    finished();
                }
                Destroy(_tweener);
                _tweener = null;
            }));
    }

    private void OnTweenFinished()
    {
        
    }

    #endregion

    #region Protected methods
    /// <summary>
    /// Destroys the active tween component if there is one and always clears the reference.
    /// </summary>
    protected void CleanTween()
    {
        if (_tweener != null)
        {
            Destroy(_tweener);
        }
        _tweener = null;
    }
    #endregion

    #region Virtual methods

    protected virtual GameObject GetGameObject()
    {
        return PanelMovable;
    }

    /// <summary>
    /// Both positions default to the origin, so in this class hiding and showing aim at the same
    /// point until a subclass overrides them.
    /// </summary>
    protected virtual Vector3 GetHidePosition()
    {
        return Vector3.zero;
    }

    protected virtual Vector3 GetShowPosition()
    {
        return Vector3.zero;
    }
    #endregion
    #region Protected methods
    protected void ResetToShowPosition()
    {
        FullScreenWithAnimationBack(true);
    }
    #endregion

    #region Handlers
    /// <summary>
    /// isFullscreen chooses hide or show; forced is passed on to make the move instant.
    /// </summary>
    private void OutdoorFullscreenChangedHandler(bool isFullscreen, bool forced)
    {
        if (isFullscreen)
        {
            FullScreenWithAnimation(forced);
        }
        else
        {
            FullScreenWithAnimationBack(forced);
        }
    }
    #endregion
}
