/*
 * Shows the player's VIP status: a caption with the active or inactive state plus a live
 * countdown, the bonus level caption, the button labels, and one tile per boost of the current VIP
 * level. UpdateBlock caches the state word that FrameUpdate uses to rebuild the caption every
 * frame, so UpdateBlock must run first, and CreateControls ensures it does. The activate button
 * opens the VIP items panel preset to the VIP item and the materials group.
 */
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class VipStatusBlock : DynamicControl
{
    private string _vipCaptionText;
    private string _timerText;

    private readonly List<VipDetailCharacteristicItemTile> _items;

    private readonly Property<string> _privateCaptionTextProperty = new Property<string>();
    private readonly Property<string> _privateBonusCaptionTextProperty = new Property<string>();
    private readonly Property<string> _privateVipCaptionTextProperty = new Property<string>();
    private readonly Property<string> _privateVipStateTextProperty = new Property<string>();
    private readonly Property<string> _privateActivationButtonLabelTextProperty = new Property<string>();
    private readonly Property<string> _privateTimerTextProperty = new Property<string>();
    private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();
    private readonly Property<string> _privateProlongBtnCaptionProperty = new Property<string>();

    public VipStatusBlock()
        : base("BuyVipAccount/StatusBlock")
    {
        _items = new List<VipDetailCharacteristicItemTile>();
    }

    public Property<string> CaptionTextProperty { get { return _privateCaptionTextProperty; } }

    public string CaptionText { get { return CaptionTextProperty.GetValue(); } set { CaptionTextProperty.SetValue(value); } }

    public Property<string> BonusCaptionTextProperty { get { return _privateBonusCaptionTextProperty; } }

    public string BonusCaptionText { get { return BonusCaptionTextProperty.GetValue(); } set { BonusCaptionTextProperty.SetValue(value); } }

    public Property<string> VipCaptionTextProperty { get { return _privateVipCaptionTextProperty; } }

    public string VipCaptionText { get { return VipCaptionTextProperty.GetValue(); } set { VipCaptionTextProperty.SetValue(value); } }

    public Property<string> VipStateTextProperty { get { return _privateVipStateTextProperty; } }

    public string VipStateText { get { return VipStateTextProperty.GetValue(); } set { VipStateTextProperty.SetValue(value); } }

    public Property<string> ActivationButtonLabelTextProperty { get { return _privateActivationButtonLabelTextProperty; } }

    public string ActivationButtonLabelText { get { return ActivationButtonLabelTextProperty.GetValue(); } set { ActivationButtonLabelTextProperty.SetValue(value); } }

    public Property<string> TimerTextProperty { get { return _privateTimerTextProperty; } }

    public string TimerText { get { return TimerTextProperty.GetValue(); } set { TimerTextProperty.SetValue(value); } }

    public Property<bool> IsActiveProperty { get { return _privateIsActiveProperty; } }

    public bool IsActive { get { return IsActiveProperty.GetValue(); } set { IsActiveProperty.SetValue(value); } }

    public Property<string> ProlongBtnCaptionProperty { get { return _privateProlongBtnCaptionProperty; } }

    public string ProlongBtnCaption { get { return ProlongBtnCaptionProperty.GetValue(); } set { ProlongBtnCaptionProperty.SetValue(value); } }

    public override Transform ContentTransform
    {
        // The transform that holds children is the child named Table; Transform.Find returns null
        // if the instance has none.
        get { return Instance.transform.Find("Table"); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CaptionText = Language.Vip_Dialog.Win_Name;

        UpdateBlock();

        ActivationButtonLabelText = Language.Common.Activate;
        ProlongBtnCaption = Language.Vip_Dialog.Prolongate;

        // Tiles are built only when the dictionary has an entry for the current level; otherwise
        // the list stays empty. They are built once here and are not rebuilt by UpdateBlock.
        if (CoreBase.Game.Dictionary.VipLevels.ContainsKey(CoreBase.Game.User.VipStatusData.Id))
        {
            CreateItems(CoreBase.Game.Dictionary.VipLevels[CoreBase.Game.User.VipStatusData.Id].Boosts);
        }
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // Restoring the cached state word first keeps the countdown from being appended again to
        // the previous frame's text.
        VipCaptionText = _vipCaptionText;
        if (!IsActive)
        {
            return;
        }

        // Each guard leaves the caption as the bare state word for this frame.
        if (CoreBase.Game == null)
        {
            return;
        }

        if (CoreBase.Game.User == null)
        {
            return;
        }
        if (CoreBase.Game.User.VipStatusData == null)
        {
            return;
        }

        // RemainingTime is re-read every frame, so the countdown advances without UpdateBlock
        // being called.
        _timerText = Helper.SecondsToString(CoreBase.Game.User.VipStatusData.RemainingTime, " ");

        VipCaptionText = VipCaptionText + " " + _timerText;
    }

    protected virtual string GetVipItemsPanelCaption()
    {
        return Language.Items_Store_Dialog.WindowName;
    }

    public void OnActivateClick()
    {
        // These keys preselect the VIP item type, the materials group, the caption and the
        // player's current city for the opened panel.
        var props = new PanelData();
        props.Set("itemType", Braredex.Vikings.Server.API.Dictionary.ItemType.Vip1);
        props.Set("itemGroup", Braredex.Vikings.Server.API.Dictionary.ItemGroup.Materials);
        props.Set("captionName", GetVipItemsPanelCaption());
        props.Set("cityId", CoreBase.Game.User.CurrentCityId);
        PanelManager.Instance.OpenPanel(typeof(VipItemsPanel), props);

        SoundManager.Instance.PlaySoundByName("click_base", false);
    }

    private void CreateItems(Dictionary<BoostType, VipLevelBoostData> boosts)
    {
        int i = 0;
        foreach (var boost in boosts)
        {
            // Odd indexes are dark so that rows alternate. With three boosts, index 1 is dark and
            // index 2 is marked last. Row order follows the dictionary's enumeration.
            var isDark = i % 2 > 0;
            var isLast = i == boosts.Count - 1;

            var item = new VipDetailCharacteristicItemTile("BuyVipAccount/CharacteristicItem", boost.Value) {IsDark = isDark, IsLast = isLast};
            _items.Add(item);
            AddChild(item);

            i++;
        }
    }

    public virtual void UpdateBlock()
    {
        // IsActive and the state word come from the same VipStatus comparison, so they always
        // agree after this method runs.
        string vipStatusText = CoreBase.Game.User.VipStatus == VipStatusType.Active ? Language.Vip_Dialog.Active : Language.Vip_Dialog.Inactive;

        _vipCaptionText = vipStatusText;
        IsActive = CoreBase.Game.User.VipStatus == VipStatusType.Active;
        BonusCaptionText = string.Format(Language.Vip_Dialog.BonusesOfNLevel, CoreBase.Game.User.VipStatusData.Id);
        _timerText = Helper.SecondsToString(CoreBase.Game.User.VipStatusData.RemainingTime, " ");
        // The timer is appended only while VIP is active, giving the active word, a space and the
        // remaining time. When inactive, the caption is the word alone.
        VipCaptionText = string.Format("{0}{1}", _vipCaptionText, IsActive ? string.Format(" {0}", _timerText) : string.Empty);
    }
}
