/*
 * A row in the command-center march list for one march. Its state is exposed as EZData properties
 * that the item's template binds to: each value has a private Property object, a public accessor
 * returning it, and a plain wrapper that reads or writes through it. The press and details-click
 * methods are entry points for the view, and the details click raises Clicked with the march. On
 * each update the base data refresh is followed by UpdateFrame, which colours foreign marches by
 * type. The row removes itself through Clean when its march is removed or, for most directions,
 * updated.
 */
using UnityEngine;

public abstract class CommandCenterMarchItem : MarchInfoBase
{
    /// <summary>
    /// Raised by DetailsClick with MarchBase; nothing happens when no handler is subscribed.
    /// </summary>
    public ParameterHandler<Data.MarchBaseData> Clicked;

    protected CommandCenterMarchItem(Data.MarchBaseData march)
            : base(march, "BuildingsPanel/CommandCenter/Marches/Item")
    {
        // Assault marches start with the extra highlight on; nothing else in this class changes
        // it.
        AdditionalBrightVisible = march.IsAssault;
    }

    private readonly EZData.Property<bool> _privateAdditionalBrightVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> AdditionalBrightVisibleProperty
    {
        get { return _privateAdditionalBrightVisibleProperty; }
    }

    public bool AdditionalBrightVisible
    {
        get { return AdditionalBrightVisibleProperty.GetValue(); }
        set { AdditionalBrightVisibleProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateSpeedupMiddleVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> SpeedupMiddleVisibleProperty
    {
        get { return _privateSpeedupMiddleVisibleProperty; }
    }

    public bool SpeedupMiddleVisible
    {
        get { return SpeedupMiddleVisibleProperty.GetValue(); }
        set { SpeedupMiddleVisibleProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateSpeedupRightVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> SpeedupRightVisibleProperty
    {
        get { return _privateSpeedupRightVisibleProperty; }
    }

    public bool SpeedupRightVisible
    {
        get { return SpeedupRightVisibleProperty.GetValue(); }
        set { SpeedupRightVisibleProperty.SetValue(value); }
    }

    private readonly EZData.Property<Vector3> _privateProgressPositionProperty = new EZData.Property<Vector3>();

    public EZData.Property<Vector3> ProgressPositionProperty
    {
        get { return _privateProgressPositionProperty; }
    }

    public Vector3 ProgressPosition
    {
        get { return ProgressPositionProperty.GetValue(); }
        set { ProgressPositionProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateFrameVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> FrameVisibleProperty
    {
        get { return _privateFrameVisibleProperty; }
    }

    public bool FrameVisible
    {
        get { return FrameVisibleProperty.GetValue(); }
        set { FrameVisibleProperty.SetValue(value); }
    }

    private readonly EZData.Property<Color> _privateFrameColorProperty = new EZData.Property<Color>();

    public EZData.Property<Color> FrameColorProperty
    {
        get { return _privateFrameColorProperty; }
    }

    public Color FrameColor
    {
        get { return FrameColorProperty.GetValue(); }
        set { FrameColorProperty.SetValue(value); }
    }

    private readonly EZData.Property<Color> _privateFrameBackgroundColorProperty = new EZData.Property<Color>();

    public EZData.Property<Color> FrameBackgroundColorProperty
    {
        get { return _privateFrameBackgroundColorProperty; }
    }

    public Color FrameBackgroundColor
    {
        get { return FrameBackgroundColorProperty.GetValue(); }
        set { FrameBackgroundColorProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

    public EZData.Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    /// <summary>
    /// PressStart and PressEnd switch the click effect on and off, so the view is expected to call
    /// them as a pair.
    /// </summary>
    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public void DetailsClick()
    {
        if (Clicked != null)
        {
            Clicked(MarchBase);    
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Runs after the base has built the controls, so the subclass can place the progress
        // indicator against them.
        UpdateProgressPosition();
    }

    protected abstract void UpdateProgressPosition();

    protected override void UpdateControls()
    {
        base.UpdateControls();

        UpdateData();
    }

    protected override void MarchChanged(UpdateTypes type, int cityId, string key)
    {
        // Remove always cleans the row. An Update also cleans it unless the direction is
        // PlayerSupport or SlotsDelivery. Only those updates and the other event types reach the
        // base handler.
        if (type == UpdateTypes.Remove || (type == UpdateTypes.Update && March.Direction != Braredex.Vikings.Server.API.MarchDirection.PlayerSupport
            && March.Direction != Braredex.Vikings.Server.API.MarchDirection.SlotsDelivery))
        {
            Clean();
            return;
        }
        base.MarchChanged(type, cityId, key);
    }

    protected override void ForeignMarchChanged(UpdateTypes type, int cityId, string key)
    {
        // Unlike MarchChanged, the base handler runs first and the row is cleaned afterwards on
        // Remove.
        base.ForeignMarchChanged(type, cityId, key);

        if (type == UpdateTypes.Remove)
        {
            Clean();
        }
    }

    protected override void UpdateData()
    {
        base.UpdateData();

        // Recomputed on every data refresh, so the frame follows the march's current type.
        UpdateFrame();
    }

    protected override void UpdateButtonState()
    {
        base.UpdateButtonState();

        // The speedup button uses the right slot when a cancel button is beside it, and the middle
        // slot when it is alone. When SpeedupVisible is false, both slots stay hidden.
        SpeedupRightVisible = SpeedupVisible && CancelVisible;
        SpeedupMiddleVisible = SpeedupVisible && !CancelVisible;
    }

    private void UpdateFrame()
    {
        // Own marches never show a frame. Foreign marches keep it only for the types listed in the
        // switch.
        FrameVisible = !IsMyMarch;

        if (IsMyMarch)
            return;

        Color frameColor;

        switch (MarchBase.Type)
        {
            case Braredex.Vikings.Server.API.MarchType.PlayerAttackMarch:
            case Braredex.Vikings.Server.API.MarchType.BanditRaidMarch:
            case Braredex.Vikings.Server.API.MarchType.BanditAttackMarch:
                // Pure red for player attacks and bandit raids or attacks.
                frameColor = new Color(1f, 0f, 0f);
                break;
            case Braredex.Vikings.Server.API.MarchType.PlayerSupportMarch:
                frameColor = new Color(0f, 0.537f, 0.706f);
                break;
            case Braredex.Vikings.Server.API.MarchType.ItemDeliveryMarch:
            case Braredex.Vikings.Server.API.MarchType.SlotDeliveryMarch:
                frameColor = new Color(0.592f, 0.65f, 0f);
                break;
            default:
                {
                    // Unlisted foreign types hide the frame and leave both colours unchanged.
                    FrameVisible = false;
                    return;
                }
        }

        // The frame uses the colour fully opaque, and its background uses the same RGB at alpha
        // 0.2. Color is a struct, so the two assignments store independent values.
        frameColor.a = 1f;
        FrameColor = frameColor;

        frameColor.a = 0.2f;
        FrameBackgroundColor = frameColor;
    }
}
