/*
 * Troop-selection block for sending units to an assault. CreateControls reads the assault from
 * Data and sets the start-time label. It shows a live countdown from the assault's remaining time
 * or, when Data holds no assault, the fixed duration chosen under startTime. UpdateCounters
 * refreshes counts, capacity and button texts using the assault-party limit rather than the limit
 * passed in.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

internal class WorldSendAssaultBlock : WorldSendBlock
{
    #region Properties

    public Property<string> AssaultStartTimeLabelProperty { get { return _privateAssaultStartTimeLabelProperty; } }
    public string AssaultStartTimeLabel { get { return AssaultStartTimeLabelProperty.GetValue(); } set { AssaultStartTimeLabelProperty.SetValue(value); } }
    private readonly Property<string> _privateAssaultStartTimeLabelProperty = new Property<string>();
    public Property<string> AssaultStartTimeProperty { get { return _privateAssaultStartTimeProperty; } }
    public string AssaultStartTime { get { return AssaultStartTimeProperty.GetValue(); } set { AssaultStartTimeProperty.SetValue(value); } }
    private readonly Property<string> _privateAssaultStartTimeProperty = new Property<string>();

    #endregion

    #region InstanceFields

    private AssaultData _assaultData;
    #endregion

    #region Constructors

    public WorldSendAssaultBlock()
        : base("Assault/AssaultSendBlock")
    {
    }

    #endregion

    #region Overrides of WorldSendBlock

    /// <summary>
    /// The maxCount argument is overwritten with the limit DataHelper computes for the assault,
    /// march type and current city, and the rest of the method uses only that value.
    /// </summary>
    public override void UpdateCounters(int deltaCount, int deltaCapacity, int maxCount, int lastCapacityWithoutBonuse)
    {
        if (Data == null)
        {
            return;
        }

        LastCount = deltaCount;
        LastCapacity = deltaCapacity;
        LastCapacityWithoutBonuse = lastCapacityWithoutBonuse;

        // ReSharper disable once RedundantAssignment

        maxCount = DataHelper.GetMaxAssaultParty(Data.Get<AssaultData>("assaultData"), Data.Get<MarchType>("marchType"), CoreBase.Game.User.CurrentCity.Id);

        // Without an assault in Data the button reads Form; otherwise it reads Send.
        if (_assaultData == null)
        {
            SendButtonText = Language.Common.Form;
        }
        else
        {
            SendButtonText = Language.Common.Send;
        }

        ChooseAllButtonText = Language.Common.SelectAll;
        UnselectAllButtonText = Language.Common.RemoveSelected;

        CountLabel = Language.Attack_Dialog.Number;
        CapacityLabel = Language.Attack_Dialog.Capacity;

        Count = FormatCount(maxCount);
        Capacity = Helper.FormatNumberWithSeparator(LastCapacity, ",", false);

        Title = Language.Attack_Dialog.FormationOfTroop;

        // Max with 1 keeps the buttons at zero selected units even when the limit is 0. For
        // example, a limit of 5 with 5 selected hides them, but a limit of 0 with 0 selected does
        // not.
        if (LastCount >= Mathf.Max(maxCount, 1))
        {
            ButtonStateVisibility = WorldSendButtonState.None;
        }
        else
        {
            SwitchButtonStateVisibility(UnitClass.SpyPlane);
        }
    }

    protected virtual string FormatCount(int maxCount)
    {
        // When LastCount exceeds maxCount (say 6 against 5), the first number gets a different
        // color tag.
        return string.Format(LastCount > maxCount ? "[FF1301]{0}[FEE39B]/ [DBA463]{1}" : "[FEE39B]{0} / [DBA463]{1}", Helper.FormatNumberWithSeparator(LastCount, ",", false), Helper.FormatNumberWithSeparator(maxCount, ",", false));
    }

    #endregion

    #region Overrides of DynamicControl

    /// <summary>
    /// Only an existing assault counts down each frame; otherwise the fixed duration set in
    /// CreateControls stays unchanged.
    /// </summary>
    protected override void FrameUpdate()
    {
        if (_assaultData != null)
        {
            AssaultStartTime = Helper.SecondsToString(_assaultData.RemainingTime);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _assaultData = Data.Get<AssaultData>("assaultData");

        AssaultStartTimeLabel = Language.OnslaughtMoreDetailed_Dialog.TimeUntilBeginningOfOnslaught;
        if (_assaultData != null)
        {
            AssaultStartTime = Helper.SecondsToString(_assaultData.RemainingTime);
        }
        else
        {
            // Index written by the start-time content's AssaultClick.
            var index = Data.Get<int>("startTime");
            AssaultStartTime = Helper.SecondsToString(CoreBase.Game.Dictionary.AssaultTimers[index]);
        }
    }
    #endregion
}
