/*
 * Lets the player dismiss units of one type from the current city. A slider picks the count, a
 * confirmation dialog is opened, and on confirmation a removal request goes to the server. The
 * unit type comes from the block's Data under "unitId"; a zero id creates the slider but skips its
 * Init and skips the unit refresh. UnitsUpdated keeps the slider maximum in step with the city's
 * unit count and leaves the panel once none are left. Keyboard events adjust the parent ListBox
 * only while this block's input field is selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EZData;

using Server;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

using Dictionary = Braredex.Vikings.Server.API.Dictionary;


public class BarrackRemoveUnitBlock : ImproveBlock {

    private Property<string> _privateCaptionProperty = new Property<string>();
    public Property<string> CaptionProperty {
        get {
            return _privateCaptionProperty;
        }
    }
    public string Caption {
        get {
            return CaptionProperty.GetValue();
        }
        set {
            CaptionProperty.SetValue(value);
        }
    }

    private Property<bool> _privateBlockVisibleProperty = new Property<bool>();
    public Property<bool> BlockVisibleProperty {
        get {
            return _privateBlockVisibleProperty;
        }
    }
    public bool BlockVisible {
        get {
            return BlockVisibleProperty.GetValue();
        }
        set {
            BlockVisibleProperty.SetValue(value);
        }
    }

    private Property<string> _privateDescriptionTextProperty = new Property<string>();
    public Property<string> DescriptionTextProperty {
        get {
            return _privateDescriptionTextProperty;
        }
    }
    public string DescriptionText {
        get {
            return DescriptionTextProperty.GetValue();
        }
        set {
            DescriptionTextProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Holds the count slider; UpdateSlider creates it on first use, and Clean disposes it.
    /// </summary>
    public readonly VariableContext<SliderContext> SliderEzVariableContext = new VariableContext<SliderContext>(null);
    public SliderContext Slider {
        get {
            return SliderEzVariableContext.Value;
        }
        set {
            SliderEzVariableContext.Value = value;
        }
    }
    public BarrackRemoveUnitBlock() : 
            base("BuildingsPanel/Barrack/Unit/BarrackRemoveUnitBlock") {
    }

    /// <summary>
    /// The running keyboard coroutine, kept so it can be stopped before a new one starts or when
    /// the block is cleaned.
    /// </summary>
    private IEnumerator _keyboardVisibleCoroutine = null;

    /// <summary>
    /// Passes the unit id, the selected count and YesClick to the removal dialog, so the dialog can
    /// run the removal when the player confirms.
    /// </summary>
    public override void ImproveClick() {
        SoundManager.Instance.PlaySoundByName("remove_soldiers_alert", string.Empty);

        PanelData data = new PanelData();
        data.Set("unitId", this.Data.Get<Dictionary.UnitId>("unitId"));
        data.Set("count", Slider.SelectedCount);
        System.Action yesClick = new System.Action(YesClick);
        data.Set("yesClick", yesClick);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<BarrackRemoveDialog>(), data, -1f);
    }
    private void YesClick() {
        SoundManager.Instance.PlaySoundByName("units_disbanded", false, string.Empty);
        CoreBase.Server.Unit.Remove(CoreBase.Game.User.CurrentCityId, this.Data.Get<Dictionary.UnitId>("unitId"), Slider.SelectedCount);
        // The count is read before UpdateSlider re-initialises the slider with a selection of 0,
        // which would change SelectedCount.
        int removedCount = Slider.SelectedCount;
        // The removed count is subtracted from the city's count. For example, with 10 units in the
        // city and 4 removed, the new maximum is 6.
        this.UpdateSlider(0, removedCount);
        PanelManager.Back();
    }
    public override void Clean() {
        base.Clean();
        if (this._keyboardVisibleCoroutine != null) {
            PanelManager.Instance.StopCoroutine(this._keyboardVisibleCoroutine);
        }
        this._keyboardVisibleCoroutine = null;
        this.Slider.Dispose();
        // A new delegate over the same target and method compares equal to the one added in
        // CreateControls, so this removes that subscription.
        KeyboardWrapper.Instance.VisibleChanged -= new ParameterHandler<bool>(this.KeyboardVisibleChangedHandler);
    }
    protected override void CreateControls() {
        base.CreateControls();
        Caption = Language.Units_Dialog.DismissTroop;
        Caption = Language.Message.Attention;
        ImproveButtonText = Language.Common.Dismiss;
        DescriptionText = Language.Units_Dialog.YouCanDismissTroopsOfYourForcesLocatedInCityToReduceCostOfFoodSpentOnUpkeepOfYourArmy;
        this.UpdateSlider(0, 0);
        KeyboardWrapper.Instance.VisibleChanged += new ParameterHandler<bool>(this.KeyboardVisibleChangedHandler);
    }

    /// <summary>
    /// The maximum is the city's count of this unit minus removedCount, or 0 when the city has
    /// none. The minimum step is 1, and UnitsUpdated is the change callback.
    /// </summary>
    private void UpdateSlider(int selectedUnits = 0, int removedCount = 0) {
        Slider = (Slider ?? new SliderContext());
        Dictionary.UnitId unitId = this.Data.Get<Dictionary.UnitId>("unitId");
        if (unitId == (Dictionary.UnitId)0) {
            return;
        }
        DictionaryInfo.Unit unitData = CoreBase.Game.Dictionary.Units[unitId];
        Data.UnitData unitData2;
        int num = CoreBase.Game.User.CurrentCity.Units.TryGetValue(unitData.Id, out unitData2) ? unitData2.Count - removedCount : 0;
        Slider.Init(selectedUnits, num, 1, this, new System.Action(this.UnitsUpdated), "{0}");
    }
    /// <summary>
    /// When the keyboard is shown for this block's selected input, scrolling of the parent ListBox
    /// is unrestricted and a keyboard coroutine starts. When it is hidden, the restriction returns
    /// and the coroutine is stopped.
    /// </summary>
    private void KeyboardVisibleChangedHandler(bool v) {
        if (!Instance || !Instance.activeInHierarchy) {
            return;
        }
        UIInputEx inputEx = this.Instance.GetComponentInChildren<UIInputEx>();
        if (!(bool)inputEx) {
            CoreBase.LogWarning("Failed to fint UIInputEx");
            return;
        }
        if (UIInputBase.selection != inputEx) {
            return;
        }
        ListBox listBox = this.FindParent<ListBox>();
        if (listBox == null) {
            CoreBase.LogWarning("Failed to find parent ListBox");
            return;
        }
        listBox.AllowAnyScrollPosition = v;
        if (this._keyboardVisibleCoroutine != null) {
            PanelManager.Instance.StopCoroutine(this._keyboardVisibleCoroutine);
        }
        this._keyboardVisibleCoroutine = null;
        if (!v) {
            return;
        }
        // The coroutine is stored before it is started, so a later event or Clean can stop it.
        PanelManager.Instance.StartCoroutine((this._keyboardVisibleCoroutine = Helper.KeyboardShowCoroutine(listBox, ((Component)inputEx).transform, 0)));
    }
    protected override void UpdateControls() {
        base.UpdateControls();
        this.UnitsUpdated();
    }

    protected override void UnitsUpdated() {
        base.UnitsUpdated();
        Dictionary.UnitId unitId = this.Data.Get<Dictionary.UnitId>("unitId");
        if (unitId == (Dictionary.UnitId)0) {
            return;
        }
        DictionaryInfo.Unit unitData = CoreBase.Game.Dictionary.Units[unitId];
        Data.UnitData unitData3;
        if (!CoreBase.Game.User.CurrentCity.Units.TryGetValue(unitData.Id, out unitData3)) {
            this.BlockVisible = false;
            return;
        }
        // A unit entry with a count of 0 hides the block and leaves the panel.
        this.BlockVisible = (unitData3.Count > 0);
        if (unitData3.Count == 0) {
            PanelManager.Back();
            return;
        }
        // The slider is re-initialised only when the city's count differs from its maximum, and
        // the current selection is kept.
        if (this.Slider != null && unitData3.Count != this.Slider.MaxNumber) {
            this.UpdateSlider(this.Slider.SelectedCount, 0);
        }
        if (!CoreBase.Game.User.CurrentCity.Units.ContainsKey(unitData.Id)) {
            this.Visible = false;
            return;
        }
        this.Visible = true;
    }
}
