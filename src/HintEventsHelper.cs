/*
 * Lets clicks and drags on child colliders reach a hint's binding object. It adds NGUI
 * UIForwardEvents that forward both events to the target, and skips colliders that are already
 * handled.
 */
using System.Collections.Generic;
using UnityEngine;

public class HintEventsHelper
{
	public static void TryToAddEvents(GameObject target, IEnumerable<BoxCollider> colliders)
	{
		foreach (BoxCollider collider in colliders)
		{
			TryToAddEvent(target, collider);
		}
	}

	public static void TryToAddEvent(GameObject target, BoxCollider collider)
	{
		if (collider == null)
		{
			return;
		}
		UIForwardEvents component = collider.gameObject.GetComponent<UIForwardEvents>();
		HintOnActionBinding component2 = collider.gameObject.GetComponent<HintOnActionBinding>();
		// A collider with its own binding handles events itself, so any forwarder would duplicate
		// them and is removed.
		if (component2 != null)
		{
			if (component != null)
			{
				UnityEngine.Object.Destroy(component);
			}
			return;
		}
		if (component != null && component.target == target)
		{
			return;
		}
		if (component != null && collider.gameObject == target)
		{
			UnityEngine.Object.Destroy(component);
			return;
		}
		if (collider.gameObject == target)
		{
			return;
		}
		component = collider.gameObject.AddComponent<UIForwardEvents>();
		component.onClick = true;
		component.onDrag = true;
		component.target = target;
	}
}
