/// <summary>
/// Shows the progress of one craft job, using the armor name and icon looked up by the craft's
/// armor id. On each UpdateProgressTime it runs the base update and then sets three things: the
/// remaining time as text, the bar value as (total − remaining) / total, and whether free boost is
/// offered, which is when the remaining time is under the free-speedup seconds. Cancel opens a
/// confirm dialog. Yes goes back and sends a cancel request with the current city id and craft key;
/// no plays a close sound and goes back. Free boost runs the base handler and then requests
/// completion, unless the craft data is null or free acceleration is disabled.
/// </summary>
public class CraftItemsCategoryProgress : ProgressBlock
{
    private readonly Data.CraftData _craftData;

    public CraftItemsCategoryProgress(Data.CraftData craftData)
        : base("BuildingsPanel/Blacksmith/Craft/CraftItemCategoryProgress")
    {
        _craftData = craftData;

        _layoutType = LayoutType.Vertical;

        ItemName = Language.Armors.Armors_Name[craftData.Id];

        SetImage(ArmorImageProperty, CoreBase.Game.Dictionary.Armors[_craftData.Id].IconURL);
    }

    public EZData.Property<UnityEngine.Texture2D> ArmorImageProperty => _privateArmorImageProperty;

    private readonly EZData.Property<UnityEngine.Texture2D> _privateArmorImageProperty = new EZData.Property<UnityEngine.Texture2D>();

    public UnityEngine.Texture2D ArmorImage
    {
        get { return ArmorImageProperty.GetValue(); }
        set { ArmorImageProperty.SetValue(value); }
    }
    public EZData.Property<string> ItemNameProperty => _privateItemNameProperty;

    private readonly EZData.Property<string> _privateItemNameProperty = new EZData.Property<string>();

    public string ItemName
    {
        get { return ItemNameProperty.GetValue(); }
        set { ItemNameProperty.SetValue(value); }
    }
    public EZData.Property<bool> ClickEffectEnableProperty => _privateClickEffectEnableProperty;

    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    protected override void UpdateProgressTime()
    {
        base.UpdateProgressTime();
        FreeBoostEnabled = _craftData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
        TimeLeft = Helper.SecondsToString(_craftData.RemainingTime);
        ScrollValue = (_craftData.TotalTime - _craftData.RemainingTime) / _craftData.TotalTime;
    }
    public override void CancelClick()
    {
        var yes = Language.Common.Yes;
        PanelManager.OpenAlertDialog(PanelCaption, Language.Message.YouSureYouWantToCancelCreationOfItem,
            () =>
            {
                PanelManager.Back();
                CoreBase.Server.Craft.CancelCraft(CoreBase.Game.User.CurrentCityId, _craftData.Key);
            }, yes,
            () =>
            {
                SoundManager.Instance.PlaySoundByName("window_close");
                PanelManager.Back();
            }, Language.Common.Noo);
    }
    public void ArrowClick()
    {
        PanelManager.OpenCraftArmorPanel(CoreBase.Game.Dictionary.Armors[_craftData.Id]);
    }

    public void OnPressStart()
    {
        ClickEffectEnable = true;
    }

    public void OnPressEnd()
    {
        ClickEffectEnable = false;
    }

    public override void BoostClick()
    {
        PanelManager.CraftSpeedup(CoreBase.Game.User.CurrentCityId, _craftData.Key);
    }

    public override void FreeBoostClick()
    {
        base.FreeBoostClick();
        if (_craftData == null || _craftData.FreeAccelerateDisabled())
            return;
        CoreBase.Server.Craft.CompleteCraft(CoreBase.Game.User.CurrentCityId, _craftData.Key);
    }
}
