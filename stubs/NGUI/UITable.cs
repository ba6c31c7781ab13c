// Stand-in for NGUI: UITable, which lays its active children out in rows of `columns` cells
// (0 means one row), each cell as wide and tall as the largest widget bounds of its column and row.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
	public delegate void OnReposition();

	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;
	public bool repositionNow = false;
	public OnReposition onReposition;

	List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		return list;
	}

	public void Reposition()
	{
		repositionNow = false;
		// Children keep transform order here; NGUI's UITable can also sort them.
		List<Transform> children = GetChildList();
		int count = children.Count;
		int cols = columns > 0 ? columns : Mathf.Max(count, 1);
		int rows = (count + cols - 1) / cols;

		Vector3[] mins = new Vector3[count];
		Vector3[] maxs = new Vector3[count];
		float[] widths = new float[cols];
		float[] heights = new float[Mathf.Max(rows, 1)];

		for (int i = 0; i < count; ++i)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(children[i], children[i]);
			Vector3 scale = children[i].localScale;
			mins[i] = Vector3.Scale(b.min, scale);
			maxs[i] = Vector3.Scale(b.max, scale);
			widths[i % cols] = Mathf.Max(widths[i % cols], maxs[i].x - mins[i].x);
			heights[i / cols] = Mathf.Max(heights[i / cols], maxs[i].y - mins[i].y);
		}

		for (int i = 0; i < count; ++i)
		{
			int col = i % cols;
			int row = i / cols;
			float x = padding.x;
			for (int c = 0; c < col; ++c) x += widths[c] + padding.x * 2f;
			float y = padding.y;
			for (int r = 0; r < row; ++r) y += heights[r] + padding.y * 2f;

			Vector3 pos = children[i].localPosition;
			pos.x = x - mins[i].x;
			pos.y = -y - maxs[i].y;
			children[i].localPosition = pos;
		}

		if (onReposition != null) onReposition();
	}

	/// <summary>
	/// Layout here runs only through repositionNow or a direct Reposition call; NGUI's UITable also
	/// lays out once on Start.
	/// </summary>
	void Update()
	{
		if (repositionNow) Reposition();
	}
}
