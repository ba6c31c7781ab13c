/*
 * Shows or hides its own game object depending on whether the list box item it belongs to is
 * currently the first or last visible item. Start climbs from the data context's control to the
 * ancestor that is a direct child of the nearest ListBox. Update rescans the list's children every
 * frame.
 */
using UnityEngine;


public class ListBoxItemVisibleHelper : MonoBehaviour
{
	public enum ListBoxPosition { First, Last}
	public enum VisibleAction { Show, Hide }
	
	public ListBoxPosition Position = ListBoxPosition.Last;
	public VisibleAction Action = VisibleAction.Hide;
	public bool SkipSpacing = true;
	public bool IgnoreFilledListBox = true;

	private DynamicControl _child;

	private void Start () 
	{
		var context = GetComponentInParent<NguiDataContext>();
		if (context == null)
		{
			return;
		}
		_child = context.Context as DynamicControl;
		if (_child == null)
		{
			return;
		}
		var list = _child.FindParent<ListBox>();
		if (list == null)
		{
			return;
		}
		// This relies on list being an ancestor of _child; the loop ends only when the next parent
		// is the list.
		while (true)
		{
			if (_child.Parent == list)
			{
				break;
			}
			_child = _child.Parent;
		}
	}

	private void Update()
	{
		if (_child == null)
		{
			return;
		}
		// While the item itself is hidden, the object keeps whatever visibility it had.
		if(!_child.Visible || !_child.WeakVisible)
		{
			return;
		}

		if (IgnoreFilledListBox && CheckFilled())
		{
			return;	
		}

		if (Position == ListBoxPosition.First)
		{
			ProcessFirst();
		}
		else
		{
			ProcessLast();
		}
	}

	private bool CheckFilled()
	{
		var list = _child.Parent as ListBox;
		if (list == null)
		{
			return true;
		}
		// A list whose content is at least as tall as its widget counts as filled. A child whose
		// parent is not a ListBox also counts as filled, so nothing is toggled.
		var filled = list.UIListBox.TotalHeight >= list.UIWidget.height;
		return filled;
	}

	private void ProcessFirst()
	{
		var list = _child.Parent;
		// Only the first child that is visible and not skipped as spacing is compared with this
		// item; the loop stops there.
		for (var i = 0; i < list.ChildCount; i++)
		{
			var child = list.GetChild(i);
			if (!child.Visible || !child.WeakVisible)
			{
				continue;
			}
			if (SkipSpacing && child is SpacingControl)
			{
				continue;
			}
			ToggleControl(child);
			break;
		}
	}

	private void ProcessLast()
	{
		var list = _child.Parent;
		for (var i = list.ChildCount-1; i >= 0; i--)
		{
			var child = list.GetChild(i);
			if (!child.Visible || !child.WeakVisible)
			{
				continue;
			}
			if (SkipSpacing && child is SpacingControl)
			{
				continue;
			}
			ToggleControl(child);
			break;
		}
	}

	private void ToggleControl(DynamicControl control)
	{
		// Example: with Action Hide, the object is hidden when this item is the edge item and
		// shown when another item is at the edge; Show reverses this.
		var isTo = control == _child;
		var visible = Action == VisibleAction.Show;
		if (!isTo)
		{
			visible = !visible;
		}
		NguiUtils.SetVisible(gameObject, visible);
	}
}
