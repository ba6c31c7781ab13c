/*
 * Exposes a running timer as bindable properties for a progress row: an action label, remaining
 * time text, a completion fraction and flags for free boost, help and a press effect. The
 * constructor subscribes to PanelManager's per-frame event. Each frame the values are refreshed
 * from TimerData until the remaining time reaches zero; then Finish unsubscribes and raises
 * Finished. The action methods are empty hooks for subclasses.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using UnityEngine;

public class ProgressItem : EZData.Context
{
    public event ParameterHandler<ProgressItem> Finished;
    /// <summary>
    /// Subclasses set this so FreeBoostEnabled can turn on once the remaining time drops below the
    /// free speedup threshold.
    /// </summary>
    protected bool _checkFreeAcceleration = false;
    private readonly EZData.Property<string> _privateActionNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateRemainingTimeProperty = new EZData.Property<string>();
    private readonly EZData.Property<float> _privateProgressProperty = new EZData.Property<float>();
    private readonly EZData.Property<bool> _privateFreeBoostEnabledProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateHelpEnabledProperty = new EZData.Property<bool>();
    private readonly EZData.Property<GameObject> _privateFreeBoostGameObjectProperty = new EZData.Property<GameObject>();
    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();
    public EZData.Property<string> ActionNameProperty { get { return this._privateActionNameProperty; } }
    public string ActionName { get { return this.ActionNameProperty.GetValue(); } set { this.ActionNameProperty.SetValue(value); } }
    public EZData.Property<string> RemainingTimeProperty { get { return this._privateRemainingTimeProperty; } }
    public string RemainingTime { get { return this.RemainingTimeProperty.GetValue(); } set { this.RemainingTimeProperty.SetValue(value); } }
    public EZData.Property<float> ProgressProperty { get { return this._privateProgressProperty; } }
    public float Progress { get { return this.ProgressProperty.GetValue(); } set { this.ProgressProperty.SetValue(value); } }
    public EZData.Property<bool> FreeBoostEnabledProperty { get { return this._privateFreeBoostEnabledProperty; } }
    public bool FreeBoostEnabled { get { return this.FreeBoostEnabledProperty.GetValue(); } set { this.FreeBoostEnabledProperty.SetValue(value); } }
    public EZData.Property<bool> HelpEnabledProperty { get { return this._privateHelpEnabledProperty; } }
    public bool HelpEnabled { get { return this.HelpEnabledProperty.GetValue(); } set { this.HelpEnabledProperty.SetValue(value); } }
    public EZData.Property<GameObject> FreeBoostGameObjectProperty { get { return this._privateFreeBoostGameObjectProperty; } }
    public GameObject FreeBoostGameObject { get { return this.FreeBoostGameObjectProperty.GetValue(); } set { this.FreeBoostGameObjectProperty.SetValue(value); } }
    public EZData.Property<bool> ClickEffectEnableProperty { get { return this._privateClickEffectEnableProperty; } }
    public bool ClickEffectEnable { get { return this.ClickEffectEnableProperty.GetValue(); } set { this.ClickEffectEnableProperty.SetValue(value); } }

    /// <summary>
    /// Subscribes immediately, so every instance keeps getting frame updates until Clean or Finish
    /// runs.
    /// </summary>
    public ProgressItem(Data.TimerData timerData)
    {
        TimerData = timerData;
        PanelManager.Instance.FrameUpdate += FrameUpdateHandler;
    }

    public virtual void Accelerate()
    {}
    public virtual void FreeAccelerate()
    {}

    public virtual void IconClick()
    { }

    public virtual void HelpProcess()
    { }

    /// <summary>
    /// Press start and press end switch the click effect flag on and off.
    /// </summary>
    public virtual void PressStart()
    {
            ClickEffectEnable = true;
    }

    public virtual void PressEnd()
    {
            ClickEffectEnable = false;
    }

    protected virtual bool Helpable { get { return false; } }
    public Data.TimerData TimerData { get; protected set; }
    /// <summary>
    /// Unsubscribes the frame handler; an override that skips this base call leaves the handler
    /// subscribed.
    /// </summary>
    public virtual void Clean()
    {
        PanelManager.Instance.FrameUpdate -= FrameUpdateHandler;
    }

    /// <summary>
    /// Clean runs before Finished is raised, so no further frame updates arrive after completion
    /// and Finished fires once per subscription.
    /// </summary>
    protected virtual void Finish()
    {
        Clean();
        if (Finished != null)
        {
            Finished(this);
        }
    }

    /// <summary>
    /// Skips frames until a timer is set, the game has started, and its user and dictionary exist.
    /// </summary>
    protected virtual void FrameUpdateHandler()
    {
        if (TimerData == null || !CoreBase.Game.IsStarted)
        {
            return;
        }
        if (CoreBase.Game == null || CoreBase.Game.User == null || CoreBase.Game.Dictionary == null)
        {
            return;
        }

        // Free boost needs the subclass opt-in and a remaining time under the threshold. Help is
        // offered only when free boost is off, the user's alliance has a positive id, and
        // IsHelpAvailable allows it, which is false unless overridden.
        FreeBoostEnabled = _checkFreeAcceleration && (TimerData.RemainingTime < DataHelper.GetFreeSpeedupSeconds());
        HelpEnabled = !FreeBoostEnabled && (CoreBase.Game.User.Alliance != null) && (CoreBase.Game.User.Alliance.Id > 0) && IsHelpAvailable;

        RemainingTime = Helper.SecondsToString(TimerData.RemainingTime, " ");
        // Fraction done. Example: a total of 300 with 75 remaining gives 0.75.
        Progress = (TimerData.TotalTime - TimerData.RemainingTime) / TimerData.TotalTime;
        // A remaining time of zero or less finishes on the same frame, after the values above were
        // written.
        if (TimerData.RemainingTime <= 0)
        {
            Finish();
        }
    }

    public virtual bool IsHelpAvailable
    {
        get { return false; }
    }

    public virtual void Update()
    {
    }
}
