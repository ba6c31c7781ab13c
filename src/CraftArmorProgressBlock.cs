/*
 * Shows the progress row for one running armor craft, taking the armor's name and icon from the
 * dictionary by the craft's Id. UpdateProgressTime refreshes the remaining-time text and the
 * progress value from the craft data; the cancel and boost buttons do nothing here, the free boost
 * defers to the base, the arrow reopens the armor's craft panel, and press start and end toggle a
 * bindable click effect.
 */
using UnityEngine;

public class CraftArmorProgressBlock : ProgressBlock
{
    /// <summary>
    /// Queue entry whose Id keys the armor dictionary and whose times drive the progress display.
    /// </summary>
    private readonly Data.CraftData _craftData;

    private readonly EZData.Property<string> _privateArmorNameProperty = new EZData.Property<string>();

    private readonly EZData.Property<Vector3> _privateTimePositionProperty = new EZData.Property<Vector3>();

    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

    public CraftArmorProgressBlock(Data.CraftData craftData) : base("BuildingsPanel/Blacksmith/Craft/CraftProgressItem")
    {
        _craftData = craftData;
    }

    public EZData.Property<string> ArmorNameProperty
    {
        get
        {
            return _privateArmorNameProperty;
        }
    }

    public string ArmorName
    {
        get
        {
            return ArmorNameProperty.GetValue();
        }
        set
        {
            ArmorNameProperty.SetValue(value);
        }
    }

    public EZData.Property<Vector3> TimePositionProperty
    {
        get
        {
            return _privateTimePositionProperty;
        }
    }

    public Vector3 TimePosition
    {
        get
        {
            return TimePositionProperty.GetValue();
        }
        set
        {
            TimePositionProperty.SetValue(value);
        }
    }

    public EZData.Property<Texture2D> ImageProperty
    {
        get
        {
            return _privateImageProperty;
        }
    }

    public Texture2D Image
    {
        get
        {
            return ImageProperty.GetValue();
        }
        set
        {
            ImageProperty.SetValue(value);
        }
    }

    /// <summary>
    /// After the base update, sets the time text and a progress value that is 0 when nothing has
    /// elapsed and 1 once RemainingTime reaches 0.
    /// </summary>
    protected override void UpdateProgressTime()
    {
        base.UpdateProgressTime();
        TimeLeft = Helper.SecondsToString(_craftData.RemainingTime);
        ScrollValue = (_craftData.TotalTime - _craftData.RemainingTime) / _craftData.TotalTime;
    }

    /// <summary>
    /// Both lookups index Armors by the craft's Id, so that Id must exist in the dictionary.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        ArmorName = CoreBase.Game.Dictionary.Armors[_craftData.Id].Name;
        SetImage(ImageProperty, CoreBase.Game.Dictionary.Armors[_craftData.Id].IconURL);
    }

    /// <summary>
    /// Left empty so the cancel button has no effect for armor crafts.
    /// </summary>
    public override void CancelClick()
    {
    }

    /// <summary>
    /// Reopens the craft panel for the same armor this row shows.
    /// </summary>
    public void ArrowClick()
    {
        PanelManager.OpenCraftArmorPanel(CoreBase.Game.Dictionary.Armors[_craftData.Id], true);
    }

    /// <summary>
    /// Left empty so the paid boost button has no effect here.
    /// </summary>
    public override void BoostClick()
    {
    }

    public override void FreeBoostClick()
    {
        base.FreeBoostClick();
    }

    public EZData.Property<bool> ClickEffectEnableProperty
    {
        get
        {
            return _privateClickEffectEnableProperty;
        }
    }

    public bool ClickEffectEnable
    {
        get
        {
            return ClickEffectEnableProperty.GetValue();
        }
        set
        {
            ClickEffectEnableProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Press start and end switch the bound click effect on and off for the duration of the press.
    /// </summary>
    public void OnPressStart()
    {
        ClickEffectEnable = true;
    }

    public void OnPressEnd()
    {
        ClickEffectEnable = false;
    }
}
