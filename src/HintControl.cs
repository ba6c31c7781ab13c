/*
 * Shows one hint at a time for a set of registered targets. Each HintTarget reports clicks and
 * drags by id: a click toggles the hint for that target and a drag hides it. Show builds the
 * content through CreateContent, attaches it to the target's parent and positions it, while Hide
 * detaches and cleans it. Opening any panel, a click or drag on the optional hide target, or an
 * elapsed hide time also hides the hint, and Clean undoes the subscriptions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// base mobile-friendly hint controller
/// </summary>
public class HintControl
{
	private const string TimerName = "hint";

	protected BaseHintContent Content;

	protected readonly GameObject HideTarget;

	protected readonly int HintDepth;

	public HintControl(GameObject hideTarget = null, int depth = 50)
	{
		HintDepth = depth;
		// Opening any panel closes the hint. Clean removes this subscription.
		PanelManager.Instance.PanelOpened += HandlePanelOpened;
		if (hideTarget != null)
		{
			HideTarget = hideTarget;
			HintOnActionBinding hintOnActionBinding = HideTarget.AddComponent<HintOnActionBinding>();
			hintOnActionBinding.ClickEnabled = true;
			hintOnActionBinding.DragEnabled = true;
			hintOnActionBinding.OnClickAction = Hide;
			hintOnActionBinding.OnDragAction = Hide;
			UIWidget component = HideTarget.GetComponent<UIWidget>();
			BoxCollider boxCollider = HideTarget.GetComponent<BoxCollider>();
			// A missing collider is added at the widget's size so that clicks on the hide target
			// reach the binding.
			if (boxCollider == null)
			{
				boxCollider = component.gameObject.AddComponent<BoxCollider>();
				boxCollider.size = component.localSize;
			}
			component.autoResizeBoxCollider = true;
			component.ResetCollider();
			UpdateEvents();
		}
		Targets = new Dictionary<int, HintTarget>();
	}

	public event EmptyHandler ShowEvent;

	public event EmptyHandler HideEvent;

	public Dictionary<int, HintTarget> Targets { get; private set; }

	public bool Showed { get; private set; }

	public HintTarget ActiveTarget { get; private set; }

	public void Clean()
	{
		PanelManager.Instance.PanelOpened -= HandlePanelOpened;
		Helper.StopWait("hint");
		Hide();
		UnregisterAllTargets();
		if (HideTarget != null)
		{
			HintOnActionBinding component = HideTarget.GetComponent<HintOnActionBinding>();
			if (component != null)
			{
				UnityEngine.Object.Destroy(component);
			}
		}
		Targets = null;
	}

	public void RegisterTarget(GameObject hintPositionTarget, GameObject hintActiontarget, DynamicControl parent, Action showAction = null, Action hideAction = null, float hideTime = 0f, int id = -1, int customParentWidth = -1)
	{
		if (id == -1)
		{
			// Auto ids use the current count, so an id already taken explicitly makes this
			// registration return silently. For example, with only id 1 registered, the next auto
			// id is 1.
			id = Targets.Count;
		}
		if (Targets.ContainsKey(id))
		{
			return;
		}
		HintTarget hintTarget = new HintTarget(hintPositionTarget, hintActiontarget, parent, showAction, hideAction, hideTime, id, customParentWidth);
		hintTarget.OnClickEvent += TargetOnClickHandler;
		hintTarget.OnDragEvent += TargetOnDragHandler;
		Targets.Add(id, hintTarget);
	}

	public void UnregisterTarget(int id = 0)
	{
		if (!Targets.ContainsKey(id))
		{
			return;
		}
		HintTarget hintTarget = Targets[id];
		if (ActiveTarget != null && ActiveTarget == hintTarget)
		{
			Hide();
		}
		hintTarget.OnClickEvent -= TargetOnClickHandler;
		hintTarget.OnDragEvent -= TargetOnDragHandler;
		hintTarget.Clean();
		Targets.Remove(id);
	}

	public void Show(HintTarget target)
	{
		if (Showed)
		{
			Hide();
		}
		Showed = true;
		// ActiveTarget is set before CreateContent, which passes it to the new content.
		ActiveTarget = target;
		CreateContent();
		// Attached before positioning because the position depends on the parent's width.
		target.Parent.AddChild(Content, -1);
		SetHideTime(target.HideTime);
		Content.UpdatePosition();
		if (ShowEvent != null)
		{
			ShowEvent();
		}
		if (ActiveTarget.ShowAction != null)
		{
			ActiveTarget.ShowAction();
		}
	}

	public void Hide()
	{
		if (!Showed)
		{
			return;
		}
		Helper.StopWait("hint");
		DynamicControl parent = Content.Parent;
		if (parent != null)
		{
			parent.RemoveChild(Content);
		}
		Content.Clean();
		Content = null;
		// Kept so that HideAction runs on the old target after the state is reset and HideEvent
		// has fired.
		HintTarget activeTarget = ActiveTarget;
		Showed = false;
		ActiveTarget = null;
		if (HideEvent != null)
		{
			HideEvent();
		}
		if (activeTarget.HideAction != null)
		{
			activeTarget.HideAction();
		}
	}

	public void SetData(PanelData data)
	{
		if (!Showed)
		{
			return;
		}
		Content.UpdateData(data);
		// An offset entry selects the overload that shifts the model position by that offset.
		if (data.Contain("offset"))
		{
			Content.UpdatePosition(data.Get<Vector3>("offset"));
			return;
		}
		Content.UpdatePosition();
	}

	public void UpdateEvents()
	{
		if (HideTarget == null)
		{
			return;
		}
		HintEventsHelper.TryToAddEvents(HideTarget, HideTarget.GetComponentsInChildren<BoxCollider>(true));
	}

	protected virtual void CreateContent()
	{
		Content = IoCSetup.Resolve<HintContent>(HintDepth, ActiveTarget);
	}

	private void HandlePanelOpened(DynamicControl panel)
	{
		Hide();
	}

	private void UnregisterAllTargets()
	{
		if (Targets == null)
		{
			return;
		}
		foreach (KeyValuePair<int, HintTarget> keyValuePair in Targets)
		{
			keyValuePair.Value.OnClickEvent -= TargetOnClickHandler;
			keyValuePair.Value.OnDragEvent -= TargetOnDragHandler;
			keyValuePair.Value.Clean();
		}
		Targets.Clear();
	}

	private void SetHideTime(float hideTime)
	{
		// Zero or a negative value means the hint stays until something else hides it.
		if (hideTime <= 0f)
		{
			return;
		}
		Helper.StopWait("hint");
		Helper.Wait(hideTime, new Action(Hide), "hint");
	}

	private void TargetOnClickHandler(int id)
	{
		HintTarget hintTarget = Targets[id];
		// Clicking the target whose hint is already shown hides it instead of reopening it.
		if (ActiveTarget == hintTarget)
		{
			Hide();
			return;
		}
		Show(hintTarget);
	}

	private void TargetOnDragHandler(int id)
	{
		Hide();
	}
}
