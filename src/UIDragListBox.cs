/*
 * Forwards press, scroll and drag events from this object to list box components. Targets that are
 * not assigned are looked up among the parents on the first event.
 */
using UnityEngine;

public class UIDragListBox : MonoBehaviour
{

	public UIListBox Target;
	public UISwipeListBox SwipeTarget;
	private bool _initialized;

	private void Init()
	{
		if (_initialized)
		{
			return;
		}
		// The flag is set before the lookup, so a failed search is not repeated; a target still
		// missing stays unset and its events are dropped.
		_initialized = true;
		if (!Target)
		{
			Target = GetComponentInParent<UIListBox>();
		}
		if (!SwipeTarget)
		{
			SwipeTarget = GetComponentInParent<UISwipeListBox>();
		}
	}

	public void OnPress(bool p)
	{
		Init();
		if (SwipeTarget)
		{
			// Press reaches only the swipe list box, while scroll and drag go to both targets.
			SwipeTarget.OnPress(p);
		}
	}

	public void OnScroll(float delta)
	{
		Init();
		if (Target)
		{
			Target.OnScroll(delta);
		}
		if (SwipeTarget)
		{
			SwipeTarget.OnScroll(delta);
		}
	}

	public void OnDrag(Vector2 delta)
	{
		Init();
		if (Target)
		{
			Target.OnDrag(delta);
		}
		if (SwipeTarget)
		{
			SwipeTarget.OnDrag(delta);
		}
	}

}
