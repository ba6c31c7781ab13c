// Stand-in for NGUI: UIWidget, the sized, coloured rectangle every NGUI element is.
// It holds its values (size, pivot, depth, colour, alpha, material, texture) and draws nothing;
// its corners are computed from its size, pivot and transform.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	/// <summary>Left, bottom, right, top of the widget that is drawn, 0..1.</summary>
	public Vector4 mDrawRegion = new Vector4(0f, 0f, 1f, 1f);

	/// <summary>A widget that ignores its rect is left out of the bounds of its hierarchy.</summary>
	public bool mIgnoreRect = false;

	public bool autoResizeBoxCollider = false;

	/// <summary>Whether a list may give this widget a UIDragScrollView.</summary>
	public bool mAllowAddDragScrollView = true;
	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;

	[System.NonSerialized] public UIPanel panelOverride;
	[System.NonSerialized] public UIDrawCall drawCall;

	protected Material mMaterial;
	protected Texture mTexture;
	protected Shader mShader;

	UIPanel mPanel;
	Vector3[] mCorners = new Vector3[4];

	// As NGUI's, a widget is never smaller than its minimum size.
	const int MinSize = 2;

	public int width
	{
		get { return mWidth; }
		set
		{
			if (value < MinSize) value = MinSize;
			if (mWidth == value) return;
			mWidth = value;
			if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
			MarkAsChanged();
			ResizeCollider();
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			if (value < MinSize) value = MinSize;
			if (mHeight == value) return;
			mHeight = value;
			if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
			MarkAsChanged();
			ResizeCollider();
		}
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	/// <summary>Depth used to pick the widget under a tap: the panel's depth counts above the widget's.</summary>
	public int raycastDepth
	{
		get
		{
			UIPanel p = panel;
			return p != null ? mDepth + p.depth * 1000 : mDepth;
		}
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public Vector2 pivotOffset
	{
		get { return NGUIMath.GetPivotOffset(mPivot); }
	}

	public Vector4 drawRegion
	{
		get { return mDrawRegion; }
		set { mDrawRegion = value; }
	}

	public bool hasBoxCollider
	{
		get { return GetComponent<BoxCollider>() != null; }
	}

	public bool isVisible
	{
		get { return enabled && mColor.a > 0.001f && gameObject.activeInHierarchy; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	/// <summary>Left and top edges in the parent's space.</summary>
	public float left
	{
		get { return cachedTransform.localPosition.x - pivotOffset.x * mWidth; }
	}

	public float top
	{
		get { return cachedTransform.localPosition.y + (1f - pivotOffset.y) * mHeight; }
	}

	public virtual Vector4 border
	{
		get { return Vector4.zero; }
		set { }
	}

	public virtual Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	public virtual Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (mMaterial != null ? mMaterial.mainTexture : null); }
		set { mTexture = value; }
	}

	public virtual Shader shader
	{
		get { return mShader != null ? mShader : (mMaterial != null ? mMaterial.shader : null); }
		set { mShader = value; }
	}

	/// <summary>Corners in the widget's own space: bottom-left, top-left, top-right, bottom-right.</summary>
	public virtual Vector3[] localCorners
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public virtual Vector3[] worldCorners
	{
		get
		{
			Vector3[] corners = localCorners;
			Transform t = cachedTransform;
			for (int i = 0; i < 4; ++i) mCorners[i] = t.TransformPoint(corners[i]);
			return mCorners;
		}
	}

	/// <summary>The rect that is drawn, after the draw region: x0, y0, x1, y1.</summary>
	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector4(
				Mathf.Lerp(x0, x1, mDrawRegion.x),
				Mathf.Lerp(y0, y1, mDrawRegion.y),
				Mathf.Lerp(x0, x1, mDrawRegion.z),
				Mathf.Lerp(y0, y1, mDrawRegion.w));
		}
	}

	/// <summary>The nearest panel up the hierarchy.</summary>
	public UIPanel panel
	{
		get
		{
			if (panelOverride != null) return panelOverride;
			if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(cachedTransform);
			return mPanel;
		}
		set { mPanel = value; }
	}

	public UIRoot root
	{
		get { return NGUITools.FindInParents<UIRoot>(cachedTransform); }
	}

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
		MarkAsChanged();
		ResizeCollider();
	}

	/// <summary>Places and sizes the widget from its bottom-left corner, in the parent's space.</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		Vector2 offset = pivotOffset;
		Vector3 pos = cachedTransform.localPosition;
		pos.x = Mathf.Floor(x + offset.x * width + 0.5f);
		pos.y = Mathf.Floor(y + offset.y * height + 0.5f);
		cachedTransform.localPosition = pos;
		SetDimensions(Mathf.FloorToInt(width + 0.5f), Mathf.FloorToInt(height + 0.5f));
	}

	/// <summary>Bounds of the widget in its own space.</summary>
	public Bounds CalculateBounds()
	{
		Vector3[] corners = localCorners;
		return new Bounds((corners[0] + corners[2]) * 0.5f, corners[2] - corners[0]);
	}

	public virtual void MarkAsChanged() { }

	/// <summary>Fits a box collider on the object to the widget's rect.</summary>
	public void ResizeCollider()
	{
		if (!autoResizeBoxCollider) return;
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector3[] corners = localCorners;
		Vector3 min = corners[0];
		Vector3 max = corners[2];
		box.center = new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, box.center.z);
		box.size = new Vector3(max.x - min.x, max.y - min.y, box.size.z);
	}

	public void ResetCollider()
	{
		ResizeCollider();
	}

	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }

	protected virtual void OnDisable()
	{
		mPanel = null;
	}
}
