// Stand-in for NGUI: UIPanel, the clipping container of widgets. Holds its clip region, alpha,
// depth and scroll position; draws nothing and so keeps no draw calls.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);

	public int startingRenderQueue = 3000;

	/// <summary>The draw calls of the panel; the stand-in draws nothing, so it stays empty.</summary>
	public BetterList<UIDrawCall> drawCalls = new BetterList<UIDrawCall>();

	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	Vector2 mScrollPosition = Vector2.zero;
	int mScrollChangedFrame = -1;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	/// <summary>Clip rect: centre x, centre y, width, height.</summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	/// <summary>Offset of the clip region, moved by scrolling opposite to the panel's position.</summary>
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	/// <summary>The region that is shown, in the panel's space: the clip region moved by the clip
	/// offset, or the whole screen when not clipped.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None) return new Vector4(mClipOffset.x, mClipOffset.y, width, height);
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	public float width
	{
		get { return mClipping != UIDrawCall.Clipping.None ? mClipRange.z : Screen.width; }
	}

	public float height
	{
		get { return mClipping != UIDrawCall.Clipping.None ? mClipRange.w : Screen.height; }
	}

	public void SetHeight(int h)
	{
		mClipRange.w = h;
	}

	public Matrix4x4 worldToLocal
	{
		get { return cachedTransform.worldToLocalMatrix; }
	}

	/// <summary>Offset of the panel's content, set by the list that scrolls it.</summary>
	public Vector2 scrollPosition
	{
		get { return mScrollPosition; }
		set
		{
			if (mScrollPosition == value) return;
			mScrollPosition = value;
			mScrollChangedFrame = Time.frameCount;
		}
	}

	/// <summary>True in the frame the scroll position changed.</summary>
	public bool scrollPositionChanged
	{
		get { return mScrollChangedFrame == Time.frameCount; }
	}
}
