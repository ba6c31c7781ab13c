// Stand-in for NGUI: UIProgressBar, a 0..1 value shown by a foreground widget. Setting the value
// fills the foreground (fillAmount or draw region), moves the thumb and fires onChange; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public enum FillDirection
	{
		LeftToRight,
		RightToLeft,
		BottomToTop,
		TopToBottom,
	}

	/// <summary>The bar whose onChange is firing.</summary>
	public static UIProgressBar current;

	public Transform thumb;
	[SerializeField] protected UIWidget mBG;
	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;
	[SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;

	/// <summary>0 or 1 means any value; otherwise the value snaps to that many steps.</summary>
	public int numberOfSteps = 0;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	public FillDirection fillDirection
	{
		get { return mFill; }
		set
		{
			if (mFill == value) return;
			mFill = value;
			ForceUpdate();
		}
	}

	public virtual float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val) return;
			float before = this.value;
			mValue = val;
			if (before != this.value)
			{
				ForceUpdate();
				if (current == null)
				{
					current = this;
					EventDelegate.Execute(onChange);
					current = null;
				}
			}
		}
	}

	/// <summary>Alpha of the widget on the bar's object.</summary>
	public virtual float alpha
	{
		get
		{
			UIRect rect = GetComponent<UIRect>();
			return rect != null ? rect.alpha : 1f;
		}
		set
		{
			UIRect rect = GetComponent<UIRect>();
			if (rect != null) rect.alpha = value;
		}
	}

	public bool isHorizontal
	{
		get { return mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft; }
	}

	public bool isInverted
	{
		get { return mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom; }
	}

	protected virtual void Start()
	{
		OnStart();
		ForceUpdate();
	}

	protected virtual void OnStart() { }

	/// <summary>Shows the current value on the foreground and the thumb.</summary>
	public virtual void ForceUpdate()
	{
		if (mFG != null)
		{
			UIBasicSprite sprite = mFG as UIBasicSprite;
			float v = value;

			if (isHorizontal)
			{
				if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
				{
					sprite.fillDirection = UIBasicSprite.FillDirection.Horizontal;
					sprite.invert = isInverted;
					sprite.fillAmount = v;
				}
				else
				{
					mFG.drawRegion = isInverted ? new Vector4(1f - v, 0f, 1f, 1f) : new Vector4(0f, 0f, v, 1f);
				}
			}
			else if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
			{
				sprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
				sprite.invert = isInverted;
				sprite.fillAmount = v;
			}
			else
			{
				mFG.drawRegion = isInverted ? new Vector4(0f, 1f - v, 1f, 1f) : new Vector4(0f, 0f, 1f, v);
			}
		}

		if (thumb != null) UpdateThumb();
	}

	/// <summary>World corners of the track the thumb runs along.</summary>
	protected virtual Vector3[] GetCorners()
	{
		UIWidget w = mFG != null ? mFG : mBG;
		if (w == null) return null;
		return (Vector3[])w.worldCorners.Clone();
	}

	/// <summary>Puts the thumb at the value's place along the track.</summary>
	protected virtual void UpdateThumb()
	{
		if (thumb == null) return;
		Vector3[] corners = GetCorners();
		if (corners == null) return;

		float v = isInverted ? 1f - value : value;
		if (isHorizontal)
		{
			Vector3 v0 = Vector3.Lerp(corners[0], corners[1], 0.5f);
			Vector3 v1 = Vector3.Lerp(corners[2], corners[3], 0.5f);
			thumb.position = Vector3.Lerp(v0, v1, v);
		}
		else
		{
			Vector3 v0 = Vector3.Lerp(corners[0], corners[3], 0.5f);
			Vector3 v1 = Vector3.Lerp(corners[1], corners[2], 0.5f);
			thumb.position = Vector3.Lerp(v0, v1, v);
		}
	}
}
