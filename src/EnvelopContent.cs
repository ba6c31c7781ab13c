/*
 * Resizes the attached widget to enclose its children's widget bounds, measured relative to the
 * parent, plus padding on each side. It runs on Start or from the context menu.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[AddComponentMenu("NGUI/Examples/Envelop Content")]
public class EnvelopContent : MonoBehaviour
{
	public int padLeft, padRight, padBottom, padTop;

	private void Start()
	{
		Execute();
	}

	[ContextMenu("Execute")]
	public void Execute()
	{

		Bounds b = new Bounds();
		bool found = false;

		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			// Children with no widget anywhere in their subtree are skipped; if no child is left,
			// the widget's own bounds are used.
			if (child.GetComponentInChildren<UIWidget>() == null) continue;
			Bounds cb = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, child);
			if (!found) { b = cb; found = true; }
			else b.Encapsulate(cb);
		}

		if (!found) b = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, transform);

		float x0 = b.min.x + padLeft;
		float y0 = b.min.y + padBottom;
		// Padding is added on both sides, so a positive padLeft shrinks the rect on the left; e.g.
		// bounds 0..100 with padLeft -10 and padRight 10 give x0 -10, x1 110, width 120.
		float x1 = b.max.x + padRight;
		float y1 = b.max.y + padTop;

		UIWidget w = GetComponent<UIWidget>();
		w.SetRect(x0, y0, x1 - x0, y1 - y0);
	}
}
