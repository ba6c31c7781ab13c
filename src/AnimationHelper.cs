using UnityEngine;

/// <summary>
/// Runs a building's or the intro's animation only while it is worth it: it is paused while the
/// map is scrolled (InputController_v2 clears AllowSampling when the settings freeze animations on
/// scroll) and while none of its renderers is visible. It checks that fps times a second.
/// </summary>
public class AnimationHelper : MonoBehaviour
{
    /// <summary>
    /// False while the map is being scrolled; the animations of the helpers that do not ignore it
    /// pause.
    /// </summary>
    public static bool AllowSampling = true;

    private Animation _animation;
    private Renderer[] _renderers;
    private float _interval;
    private float _nextCheck;
    private bool _ignoreFreeze;

    public void Init(Animation animation, Renderer[] renderers, int fps = 30, bool ignoreFreeze = false)
    {
        _animation = animation;
        _renderers = renderers;
        _interval = fps > 0 ? 1f / fps : 0f;
        _ignoreFreeze = ignoreFreeze;
        _nextCheck = 0f;
    }

    private void Update()
    {
        if (_animation == null || Time.time < _nextCheck)
            return;
        _nextCheck = Time.time + _interval;

        var run = (AllowSampling || _ignoreFreeze) && IsVisible();
        if (_animation.enabled != run)
            _animation.enabled = run;
    }

    private bool IsVisible()
    {
        if (_renderers == null || _renderers.Length == 0)
            return true;
        foreach (var renderer in _renderers)
        {
            if (renderer != null && renderer.isVisible)
                return true;
        }
        return false;
    }
}
