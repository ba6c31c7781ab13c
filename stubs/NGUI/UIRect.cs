// Stand-in for NGUI: UIRect, the base of widgets and panels (anchors, cached transform, alpha).
// It draws nothing; anchors are held, and OnAnchor/OnUpdate are called from Update.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	/// <summary>Set once ResetAnchors has looked the anchors up.</summary>
	public bool mAnchorsCached = false;

	protected bool mUpdateAnchors = true;
	protected bool mStarted = false;

	Transform mTrans;
	GameObject mGo;

	public Transform cachedTransform
	{
		get { if (mTrans == null) mTrans = transform; return mTrans; }
	}

	public GameObject cachedGameObject
	{
		get { if (mGo == null) mGo = gameObject; return mGo; }
	}

	public abstract float alpha { get; set; }

	public bool isAnchored
	{
		get { return leftAnchor.target || rightAnchor.target || bottomAnchor.target || topAnchor.target; }
	}

	public virtual void ResetAnchors()
	{
		mAnchorsCached = true;
		mUpdateAnchors = true;
	}

	public void UpdateAnchors()
	{
		mUpdateAnchors = false;
		OnAnchor();
	}

	/// <summary>Lays the rect out after its anchors; the stand-in has no anchor layout of its own.</summary>
	protected virtual void OnAnchor() { }

	/// <summary>Called every frame after the anchors.</summary>
	protected virtual void OnUpdate() { }

	protected virtual void OnStart() { }

	protected void Start()
	{
		mStarted = true;
		OnStart();
	}

	public void Update()
	{
		if (!mAnchorsCached) ResetAnchors();
		if (mUpdateAnchors) UpdateAnchors();
		OnUpdate();
	}
}
