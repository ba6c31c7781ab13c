/*
 * A tab button whose state lives in bindable Property fields: selection, click effect, caption,
 * icons, two counters and flags saying which counters show. The click effect follows selection.
 * Pressing turns the effect on, and releasing sets it back to the selection state, so a selected
 * tab keeps it. Click raises Clicked with the button itself. Preferred size is non-empty only when
 * the parent is a horizontal Tabs, which is read in CreateControls. UpdateCounter sets the counter
 * flags from the counter values and must be called after the counters change.
 */
using System;
using EZData;
using UnityEngine;

public class TabButton : DynamicControl {
    /// <summary>
    /// This is read from a Tabs parent in CreateControls and stays false under any other parent.
    /// </summary>
    private bool _isHorizontal;

    /// <summary>
    /// This icon is kept from the constructor and applied to both icon properties only in
    /// CreateControls.
    /// </summary>
    private readonly string _spriteIcon;

    public TabButton(String prefabName = null, String caption = null, String spriteIcon = "") : base(prefabName) {
        // A null or empty prefab name falls back to "TabButton"; a null or empty caption leaves
        // Text unset.
        if (String.IsNullOrEmpty(prefabName)) {
            PrefabName = "TabButton";
        }
        if (!String.IsNullOrEmpty(caption)) {
            Text = caption;
        }
        _spriteIcon = spriteIcon;

        IsFlexibleWidth = true;
    }

    /// <summary>
    /// Raised by Click with this button as the argument.
    /// </summary>
    public event ParameterHandler<TabButton> Clicked;

    private readonly Property<Boolean> _privateSelectedProperty = new Property<Boolean>();

    public Property<Boolean> SelectedProperty {
        get { return _privateSelectedProperty; }
    }

    public virtual Boolean Selected {
        get { return SelectedProperty.GetValue(); }
        set {
            // Setting the selection also sets the click effect, so a deselected tab loses its
            // effect.
            SelectedProperty.SetValue(value);
            ClickEffectEnable = Selected;
        }
    }

    private readonly Property<Boolean> _privateClickEffectEnableProperty = new Property<Boolean>();

    public Property<Boolean> ClickEffectEnableProperty {
        get { return _privateClickEffectEnableProperty; }
    }

    public Boolean ClickEffectEnable {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    /// <summary>
    /// This flag and the two below are set only by UpdateCounter, which leaves at most one of them
    /// true.
    /// </summary>
    private readonly Property<Boolean> _privateIsOnlyAdditionalProperty = new Property<Boolean>();

    public Property<Boolean> IsOnlyAdditionalProperty {
        get { return _privateIsOnlyAdditionalProperty; }
    }

    public Boolean IsOnlyAdditional {
        get { return IsOnlyAdditionalProperty.GetValue(); }
        set { IsOnlyAdditionalProperty.SetValue(value); }
    }

    private readonly Property<Boolean> _privateIsOnlyCounterProperty = new Property<Boolean>();

    public Property<Boolean> IsOnlyCounterProperty {
        get { return _privateIsOnlyCounterProperty; }
    }

    public Boolean IsOnlyCounter {
        get { return IsOnlyCounterProperty.GetValue(); }
        set { IsOnlyCounterProperty.SetValue(value); }
    }

    private readonly Property<Boolean> _privateIsBothCountersProperty = new Property<Boolean>();

    public Property<Boolean> IsBothCountersProperty {
        get { return _privateIsBothCountersProperty; }
    }

    public Boolean IsBothCounters {
        get { return IsBothCountersProperty.GetValue(); }
        set { IsBothCountersProperty.SetValue(value); }
    }

    private readonly Property<String> _privateTextProperty = new Property<String>();

    public Property<String> TextProperty {
        get { return _privateTextProperty; }
    }

    public String Text {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    private readonly Property<String> _privateSpriteIconProperty = new Property<String>();

    public Property<String> SpriteIconProperty {
        get { return _privateSpriteIconProperty; }
    }

    public String SpriteIcon {
        get { return SpriteIconProperty.GetValue(); }
        set { SpriteIconProperty.SetValue(value); }
    }

    private readonly Property<String> _privateSmallSpriteIconProperty = new Property<String>();

    public Property<String> SmallSpriteIconProperty {
        get { return _privateSmallSpriteIconProperty; }
    }

    public String SmallSpriteIcon {
        get { return SmallSpriteIconProperty.GetValue(); }
        set { SmallSpriteIconProperty.SetValue(value); }
    }

    private readonly Property<String> _privateCounterSpriteIconProperty = new Property<String>();

    public Property<String> CounterSpriteIconProperty {
        get { return _privateCounterSpriteIconProperty; }
    }


    public String CounterSpriteIcon {
        get { return CounterSpriteIconProperty.GetValue(); }
        set { CounterSpriteIconProperty.SetValue(value); }
    }

    /// <summary>
    /// Changing this or AdditionalCounter does not refresh the display flags; UpdateCounter must be
    /// called.
    /// </summary>
    private readonly Property<Int32> _privateCounterProperty = new Property<Int32>();

    public Property<Int32> CounterProperty {
        get { return _privateCounterProperty; }
    }

    public Int32 Counter {
        get { return CounterProperty.GetValue(); }
        set { CounterProperty.SetValue(value); }
    }

    private readonly Property<Int32> _privateAdditionalCounterProperty = new Property<Int32>();

    public Property<Int32> AdditionalCounterProperty {
        get { return _privateAdditionalCounterProperty; }
    }

    public Int32 AdditionalCounter {
        get { return AdditionalCounterProperty.GetValue(); }
        set { AdditionalCounterProperty.SetValue(value); }
    }


    /// <summary>
    /// The red and green plus icon flags are only stored; no other member of this class reads them.
    /// </summary>
    private readonly Property<Boolean> _privateIsRedPlusIconProperty = new Property<Boolean>();

    public Property<Boolean> IsRedPlusIconProperty {
        get { return _privateIsRedPlusIconProperty; }
    }

    public Boolean IsRedPlusIcon {
        get { return IsRedPlusIconProperty.GetValue(); }
        set { IsRedPlusIconProperty.SetValue(value); }
    }

    private readonly Property<Boolean> _privateIsGreenPlusIconProperty = new Property<Boolean>();

    public Property<Boolean> IsGreenPlusIconProperty {
        get { return _privateIsGreenPlusIconProperty; }
    }

    public Boolean IsGreenPlusIcon {
        get { return IsGreenPlusIconProperty.GetValue(); }
        set { IsGreenPlusIconProperty.SetValue(value); }
    }

    public override Point PreferableSize {
        get {
            // If the parent was not a horizontal Tabs, a new default Point is returned instead of
            // the base size.
            if (!_isHorizontal) {
                return new Point();
            }
            return base.PreferableSize;
        }
    }

    public virtual void Click() {
        if (Clicked != null) {
            Clicked(this);
        }
    }

    public virtual void PressStart() {
        // The effect shows during a press even on an unselected tab.
        ClickEffectEnable = true;
    }

    public virtual void PressEnd() {
        // On release the effect goes back to the selection state.
        ClickEffectEnable = Selected;
    }

    protected override void CreateControls() {
        // The parent must already be set when this runs, or _isHorizontal stays false.
        Tabs tabs = Parent as Tabs;
        if (tabs != null) {
            _isHorizontal = tabs.IsHorizontal;
        }
        base.CreateControls();
        // Both icons get the constructor's icon after the base controls exist.
        SmallSpriteIcon = _spriteIcon;
        SpriteIcon = _spriteIcon;
    }

    /// <summary>
    /// Sets which counter display is shown. When both counters are 0 all counter flags are cleared.
    /// </summary>
    public void UpdateCounter() {
        // The four checks cover every non-negative pair, for example Counter 3 with
        // AdditionalCounter 0 gives only-counter. A negative value matches no branch and leaves
        // the earlier flags unchanged.
        if (Counter == 0 && AdditionalCounter == 0) {
            IsOnlyCounter = false;
            IsOnlyAdditional = false;
            IsBothCounters = false;
        }
        if (Counter > 0 && AdditionalCounter == 0) {
            IsOnlyCounter = true;
            IsOnlyAdditional = false;
            IsBothCounters = false;
        }
        if (Counter == 0 && AdditionalCounter > 0) {
            IsOnlyCounter = false;
            IsOnlyAdditional = true;
            IsBothCounters = false;
        }
        if (Counter > 0 && AdditionalCounter > 0) {
            IsOnlyCounter = false;
            IsOnlyAdditional = false;
            IsBothCounters = true;
        }
    }
}
