/*
 * Slider whose value is clamped to mMaxValue and which shows a marker sprite at that cap on the
 * foreground. Changing maxValue clamps the current value again and moves the marker. The marker is
 * hidden when the cap is 1 or more, or when there is no foreground.
 */
using UnityEngine;

public class LimitedSlider : UISlider
{
    [SerializeField]
    protected UISprite mLimitedSprite;

    [SerializeField]
    protected Vector3 mLimitedOffset;

    [SerializeField, HideInInspector]
    protected float mMaxValue = 1f;

    protected override void OnStart()
    {
        base.OnStart();
        UpdateLimitedPosition();
    }

    public override float value
    {
        get
        {
            return base.value;
        }
        set
        {
            // For example, with mMaxValue 0.6, setting 0.9 stores 0.6. A negative value becomes 0.
            base.value = Mathf.Clamp(value, 0, mMaxValue);
        }
    }

    /// <summary>
    /// The maxvalue
    /// </summary>
    public virtual float maxValue
    {
        get
        {
            return mMaxValue;
        }
        set
        {
            mMaxValue = value;
            // Assigning the value to itself goes through the overridden setter, so a value above
            // the new cap is cut down.
            this.value = this.value;
            UpdateLimitedPosition();
        }
    }

    private void UpdateLimitedPosition()
    {
        if (!mLimitedSprite)
            return;

        if (maxValue >= 1f || mFG == null)
        {
            mLimitedSprite.gameObject.SetActive(false);
            return;
        }

        mLimitedSprite.gameObject.SetActive(true);
        // x is the foreground's left edge plus width * mMaxValue, and y is its vertical centre.
        // Both are taken relative to the foreground's local position. For example, left -100,
        // width 200 and cap 0.25 give -50 before that subtraction.
        mLimitedSprite.transform.position = mFG.transform.TransformPoint(
            new Vector3(mFG.left + mFG.width * mMaxValue - mFG.transform.localPosition.x, 
                mFG.top - mFG.height / 2 - mFG.transform.localPosition.y, 0));
        // The offset is added in local space after the world placement.
        mLimitedSprite.transform.localPosition += mLimitedOffset;
    }
}
