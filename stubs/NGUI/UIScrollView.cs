// Stand-in for NGUI: UIScrollView, which scrolls a clipped panel's content. Scrolling moves the
// panel and its clip offset the opposite way, so the content moves under the clip region.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	UIPanel mPanel;
	Bounds mBounds;
	bool mCalculatedBounds = false;

	public UIPanel panel
	{
		get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; }
	}

	/// <summary>Bounds of the content in the panel's space, computed once until ResetBounds.</summary>
	public Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
			}
			return mBounds;
		}
	}

	public void ResetBounds()
	{
		mCalculatedBounds = false;
	}

	/// <summary>True when the height y, in the panel's space, lies inside the clip region.</summary>
	public bool IsPointVisible(float y)
	{
		UIPanel p = panel;
		if (p == null) return false;
		Vector4 clip = p.finalClipRegion;
		float half = clip.w * 0.5f;
		return y >= clip.y - half && y <= clip.y + half;
	}

	/// <summary>Scrolls to the given share of the content, 0..1 from left and from top.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null) return;

		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;

		Vector4 clip = p.finalClipRegion;
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;
		float left = b.min.x + hx;
		float right = b.max.x - hx;
		float bottom = b.min.y + hy;
		float top = b.max.y - hy;

		if (p.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= p.clipSoftness.x;
			right += p.clipSoftness.x;
			bottom -= p.clipSoftness.y;
			top += p.clipSoftness.y;
		}

		float ox = Mathf.Lerp(left, right, x);
		float oy = Mathf.Lerp(top, bottom, y);

		if (right < left) ox = clip.x;
		if (top < bottom) oy = clip.y;

		Vector2 delta = new Vector2(ox - clip.x, oy - clip.y);
		p.clipOffset = p.clipOffset + delta;
		Transform t = p.cachedTransform;
		t.localPosition = t.localPosition - new Vector3(delta.x, delta.y, 0f);
	}
}
