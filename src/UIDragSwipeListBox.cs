/*
 * Passes press, scroll and drag input from the object it sits on to a UISwipeListBox, so items
 * inside the list can be dragged to swipe it; with no target found, the input is dropped.
 */
using UnityEngine;

public class UIDragSwipeListBox : MonoBehaviour
{
    public UISwipeListBox Target;

    private bool _initialized;

    /// <summary>
    /// Runs once even when no parent list is found, so a list that appears later must be assigned
    /// to Target directly.
    /// </summary>
    private void Init()
    {
        if (Target == null)
        {
            Target = GetComponentInParent<UISwipeListBox>();
        }
        _initialized = true;
    }

    public void OnPress(bool p)
    {
        if (!_initialized)
        {
            Init();
        }

        if (Target == null)
        {
            return;
        }
        Target.OnPress(p);
    }

    public void OnScroll(float delta)
    {
        if (!_initialized)
        {
            Init();
        }

        if (Target == null)
        {
            return;
        }
        Target.OnScroll(delta);
    }

    public void OnDrag(Vector2 delta)
    {
        if (!_initialized)
        {
            Init();
        }

        if (Target == null)
        {
            return;
        }
        Target.OnDrag(delta);
    }
}
