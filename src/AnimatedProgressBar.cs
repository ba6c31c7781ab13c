/// <summary>
/// Расширение стандартного Progress Bar, реализовано завершение анимированной текстуры.
/// </summary>
public class AnimatedProgressBar : UISlider
{
    /// <summary>
    /// Second foreground widget that is kept at the same fill as the slider's own foreground. It is
    /// serialized but hidden in the inspector. When it is null, only the base update runs.
    /// </summary>
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] protected UIWidget mFG2;

    public override void ForceUpdate()
    {
        // The base update runs first, so value, isHorizontal and isInverted are already current
        // when mFG2 copies them.
        base.ForceUpdate();
        if (mFG2 != null)
        {
            UISprite sprite = mFG2 as UISprite;

            if (isHorizontal)
            {
                if (sprite != null && sprite.type == UISprite.Type.Filled)
                {
                    sprite.fillDirection = UISprite.FillDirection.Horizontal;
                    sprite.invert = isInverted;
                    sprite.fillAmount = value;
                }
                else
                {
                    // Non-Filled widgets are cropped through drawRegion. For example, value 0.3
                    // gives (0.7, 0, 1, 1) when inverted, which keeps the right 30%, and (0, 0,
                    // 0.3, 1) otherwise.
                    mFG2.drawRegion = isInverted
                        ? new UnityEngine.Vector4(1.0f - value, 0, 1, 1)
                        : new UnityEngine.Vector4(0, 0, value, 1);
                }
            }
            else if (sprite != null && sprite.type == UISprite.Type.Filled)
            {
                sprite.fillDirection = UISprite.FillDirection.Vertical;
                sprite.invert = isInverted;
                sprite.fillAmount = value;
            }
            else
            {
                // This is the vertical form of the same crop: inverted keeps the top part from 1 -
                // value upward.
                mFG2.drawRegion = isInverted
                    ? new UnityEngine.Vector4(0, 1.0f - value, 1, 1)
                    : new UnityEngine.Vector4(0, 0, 1, value);
            }
        }
    }
}
