/*
 * Shows the speed-up panel for the hospital recovery queue. RemainingTime reads the recovery entry
 * for the user's current city, while UseClickHandler sends the city and queue key stored in the
 * panel data. Clean also runs an optional "changeVisibility" callback before it drops the recovery
 * success subscription.
 */
using Braredex.Vikings.Server.API;

public class HospitalSpeedupPanel : SpeedupPanel
{
    public HospitalSpeedupPanel()
    {
    }

    protected override float RemainingTime
    {
        get
        {
            // The current city comes from the user state, not from Data.CityId, so this lookup
            // does not use the panel's stored city.
            Data.RecoveryData recovery = DataHelper.GetRecoveryQueueData(CoreBase.Game.User.CurrentCityId);
            return recovery != null ? recovery.RemainingTime : 0f;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        CoreBase.Server.Recovery.SuccessSpeedUp += RecoverySuccessSpeedUp;
    }

    public override void Clean()
    {
        base.Clean();

        // The callback is run only when the key exists and the stored delegate is not null, so a
        // caller that passes none is skipped.
        if (Data.Contain("changeVisibility"))
        {
            EmptyHandler handler = Data.Get<EmptyHandler>("changeVisibility");

            if (handler != null)
            {
                handler();
            }
        }

        // This must match the subscription in CreateControls so that a cleaned panel stops
        // rebuilding its scroll.
        CoreBase.Server.Recovery.SuccessSpeedUp -= RecoverySuccessSpeedUp;
    }

    private void RecoverySuccessSpeedUp(UpdateTypes type, Data.RecoveryEventData data)
    {
        UpdateScroll();
    }

    protected override SpeedupBlock AddSpeedupBlock()
    {
        var block = new HospitalSpeedupBlock();
        _background.AddChild(block);
        return block;
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        CoreBase.Server.Recovery.Speedup(Data.CityId, Data.QueueKey, data.Item.Id, data.Money, data.Count);
        data.Result = true;
    }
}
