/*
 * Feeds the loading screen's bound values: progress fraction, caption, percent text, colour and
 * the two layer positions. While the panel is shown, PanelManager's FrameUpdate calls
 * FrameUpdateHandler once per frame. This eases the back and hero layers toward offsets taken from
 * the device's tilt. Showed subscribes the handler and Hided removes it, then resets the progress
 * values to zero through IncrementStep.
 */
using System;
using EZData;
using UnityEngine;

public class LoadScreenPanel : PanelControl
{
    /// <summary>
    /// These hold the per-frame targets for the two layers; they are recomputed on every frame and
    /// read only by FrameUpdateHandler.
    /// </summary>
    private Vector3 _finalBackPosition;
    private Vector3 _finalHeroPosition;

    /// <summary>
    /// Easing divisor: each frame closes one tenth of the remaining distance to the target.
    /// </summary>
    private const Int32 Speed = 10;

    /// <summary>
    /// Picks the loading steps' progress values; nothing in the client sets it.
    /// </summary>
    public static bool gui_hasLaunch;

    #region ProgressProperty

    private readonly Property<float> _privateProgressProperty = new Property<float>();

    public Property<float> ProgressProperty
    {
        get
        {
            return _privateProgressProperty;
        }
    }

    public float Progress
    {
        get
        {
            return ProgressProperty.GetValue();
        }

        set
        {
            ProgressProperty.SetValue(value);
        }
    }

    #endregion

    #region TextProperty

    private readonly Property<String> _privateTextProperty = new Property<String>();

    public Property<String> TextProperty
    {
        get
        {
            return _privateTextProperty;
        }
    }

    public String Text
    {
        get
        {
            return TextProperty.GetValue();
        }

        set
        {
            TextProperty.SetValue(value);
        }
    }

    #endregion

    #region PercentTextProperty

    private readonly Property<String> _privatePercentTextProperty = new Property<String>();

    public Property<String> PercentTextProperty
    {
        get
        {
            return _privatePercentTextProperty;
        }
    }

    public String PercentText
    {
        get
        {
            return PercentTextProperty.GetValue();
        }

        set
        {
            PercentTextProperty.SetValue(value);
        }
    }

    #endregion

    #region DebugTextProperty

    private readonly Property<String> _privateDebugTextProperty = new Property<String>();

    public Property<String> DebugTextProperty
    {
        get
        {
            return _privateDebugTextProperty;
        }
    }

    public String DebugText
    {
        get
        {
            return DebugTextProperty.GetValue();
        }

        set
        {
        }
    }

    #endregion

    #region ColorProperty

    private readonly Property<Color> _privateColorProperty = new Property<Color>();

    public Property<Color> ColorProperty
    {
        get
        {
            return _privateColorProperty;
        }
    }

    public Color Color
    {
        get
        {
            return ColorProperty.GetValue();
        }

        set
        {
            ColorProperty.SetValue(value);
        }
    }

    #endregion

    #region ProgressVisibleProperty

    private readonly Property<Boolean> _privateProgressVisibleProperty = new Property<Boolean>();

    public Property<Boolean> ProgressVisibleProperty
    {
        get
        {
            return _privateProgressVisibleProperty;
        }
    }

    public Boolean ProgressVisible
    {
        get
        {
            return ProgressVisibleProperty.GetValue();
        }

        set
        {
            ProgressVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region WaitAnimationVisibleProperty

    private readonly Property<Boolean> _privateWaitAnimationVisibleProperty = new Property<Boolean>();

    public Property<Boolean> WaitAnimationVisibleProperty
    {
        get
        {
            return _privateWaitAnimationVisibleProperty;
        }
    }

    public Boolean WaitAnimationVisible
    {
        get
        {
            return WaitAnimationVisibleProperty.GetValue();
        }

        set
        {
            WaitAnimationVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region UserIDProperty

    private readonly Property<String> _privateUserIDProperty = new Property<String>();

    public Property<String> UserIDProperty
    {
        get
        {
            return _privateUserIDProperty;
        }
    }

    public String UserID
    {
        get
        {
            return UserIDProperty.GetValue();
        }

        set
        {
        }
    }

    #endregion

    #region HeroPositionProperty

    private readonly Property<Vector3> _privateHeroPositionProperty = new Property<Vector3>();

    public Property<Vector3> HeroPositionProperty
    {
        get
        {
            return _privateHeroPositionProperty;
        }
    }

    public Vector3 HeroPosition
    {
        get
        {
            return HeroPositionProperty.GetValue();
        }

        set
        {
            HeroPositionProperty.SetValue(value);
        }
    }

    #endregion

    #region BackPositionProperty

    private readonly Property<Vector3> _privateBackPositionProperty = new Property<Vector3>();

    public Property<Vector3> BackPositionProperty
    {
        get
        {
            return _privateBackPositionProperty;
        }
    }

    public Vector3 BackPosition
    {
        get
        {
            return BackPositionProperty.GetValue();
        }

        set
        {
            BackPositionProperty.SetValue(value);
        }
    }

    #endregion

    protected override void Showed()
    {
        base.Showed();
        ProgressVisible = true;
        // This subscription is paired with the removal in Hided, so the parallax runs only between
        // the two calls.
        PanelManager.Instance.FrameUpdate += FrameUpdateHandler;
    }

    protected override void Hided()
    {
        base.Hided();
        PanelManager.Instance.FrameUpdate -= FrameUpdateHandler;
        // After hiding, Progress is 0, PercentText is 0 formatted as a percentage, Text is
        // "Loading... ", and ProgressVisible stays true.
        IncrementStep(0f);
    }

    public void SetProgress(String text, Single percent = 0)
    {
        ProgressVisible = true;
        Progress = percent;
        Text = text;
        // A percent of 0 or less gives empty percent text. Otherwise "p0" formats the fraction as
        // a whole percentage, so 0.42 shows 42 with a percent sign placed by the current culture.
        PercentText = percent > 0 ? percent.ToString("p0") : String.Empty;
    }

    public void IncrementStep(Single progress)
    {
        ProgressVisible = true;
        Progress = progress;
        PercentText = progress.ToString("p0");
        // This always replaces any caption set by SetProgress.
        Text = "Loading... ";
    }

    private void FrameUpdateHandler()
    {
        float accellX = Input.acceleration.x;
        float accellY = Input.acceleration.y;

        // Each tilt axis is clamped to the range −0.2 to 0.2. This limits the back layer's target
        // to ±53 on x and ±50 on y, and the hero layer's to ±30 on both.
        if (accellX > 0.2)
        {
            accellX = 0.2f;
        }

        if (accellX < -0.2)
        {
            accellX = -0.2f;
        }

        if (accellY > 0.2)
        {
            accellY = 0.2f;
        }

        if (accellY < -0.2)
        {
            accellY = -0.2f;
        }

        _finalBackPosition = new Vector3((accellX) * 265f, (accellY) * 250f, 0f);
        _finalHeroPosition = new Vector3((accellX) * 150f, (accellY) * 150f, 0f);

        // For example, with x tilt 0.5 (clamped to 0.2), the back target is 53. From 0 the layer
        // moves 5.3 this frame, 4.77 the next, and so on. z is always reset to 0.
        float x1 = (_finalBackPosition.x - BackPosition.x) / Speed;
        float y1 = (_finalBackPosition.y - BackPosition.y)/Speed;
        float x2 = (_finalHeroPosition.x - HeroPosition.x)/Speed;
        float y2 = (_finalHeroPosition.y - HeroPosition.y)/Speed;

        BackPosition = new Vector3(BackPosition.x + x1, BackPosition.y + y1, 0f);
        HeroPosition = new Vector3(HeroPosition.x + x2, HeroPosition.y + y2, 0f);
    }
}
