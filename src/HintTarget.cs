/*
 * Wraps one hint anchor: the object whose position the hint follows, the object whose clicks and
 * drags open or close it, and per-target settings. Construction attaches a HintOnActionBinding
 * plus any needed collider and forwarders. It turns clicks and drags into events carrying the
 * target's id, which HintControl listens to.
 */
using System;
using UnityEngine;

/// <summary>
/// wrapper class for hint target object
/// </summary>
public class HintTarget
{
	public readonly DynamicControl Parent;

	public readonly GameObject HintPositionTarget;

	public readonly GameObject HintActionTarget;

	public readonly Action ShowAction;

	public readonly Action HideAction;

	public readonly float HideTime;

	public readonly int Id;

	public readonly int CustomParentWidth;

	public HintTarget(GameObject hintPositionTarget, GameObject hintActionTarget, DynamicControl parent, Action showAction = null, Action hideAction = null, float hideTime = 0f, int id = -1, int customParentWidth = -1)
	{
		Id = id;
		HintPositionTarget = hintPositionTarget;
		HintActionTarget = hintActionTarget;
		Parent = parent;
		ShowAction = showAction;
		HideAction = hideAction;
		HideTime = hideTime;
		CustomParentWidth = customParentWidth;
		Initialize();
	}

	public event ParameterHandler<int> OnDragEvent;

	public event ParameterHandler<int> OnClickEvent;

	public Vector3 Position
	{
		get
		{
			// Converts the anchor's world position into the parent's content space, which is the
			// space the hint contents clamp against.
			return Parent.ContentTransform.InverseTransformPoint(HintPositionTarget.transform.position);
		}
	}

	public void Clean()
	{
		if (HintActionTarget == null)
		{
			return;
		}
		// Only the binding is destroyed here; HintControl removes the event subscriptions.
		HintOnActionBinding component = HintActionTarget.GetComponent<HintOnActionBinding>();
		if (component != null)
		{
			UnityEngine.Object.Destroy(component);
		}
	}

	private void OnDrag()
	{
		if (OnDragEvent != null)
		{
			OnDragEvent(Id);
		}
	}

	private void OnClick()
	{
		if (OnClickEvent != null)
		{
			OnClickEvent(Id);
		}
	}

	private void Initialize()
	{
		HintActionTarget.AddComponent<HintOnActionBinding>();
		HintOnActionBinding component = HintActionTarget.GetComponent<HintOnActionBinding>();
		// A collider is added only if missing, sized to the widget and kept resized by it.
		BoxCollider boxCollider = HintActionTarget.GetComponent<BoxCollider>();
		UIWidget widget = HintActionTarget.GetComponent<UIWidget>();
		component.DragEnabled = true;
		if (boxCollider == null)
		{
			AddBoxCollider(widget);
		}
		// Child colliders get forwarders so that touching any part of the target reaches this
		// binding.
		HintEventsHelper.TryToAddEvents(HintActionTarget, HintActionTarget.GetComponentsInChildren<BoxCollider>(true));
		component.OnClickAction = OnClick;
		component.OnDragAction = OnDrag;
	}

	private BoxCollider AddBoxCollider(UIWidget widget)
	{
		BoxCollider boxCollider = widget.gameObject.GetComponent<BoxCollider>();
		if (boxCollider != null)
		{
			widget.ResetCollider();
			return boxCollider;
		}
		boxCollider = widget.gameObject.AddComponent<BoxCollider>();
		boxCollider.size = widget.localSize;
		widget.autoResizeBoxCollider = true;
		widget.ResetCollider();
		return boxCollider;
	}
}
