/*
 * Shows the speed-up panel for a research queue entry. The time is looked up by queue key alone,
 * and the server request also carries no city. The panel rebuilds its scroll each time a research
 * speed-up succeeds while it is subscribed.
 */
using Braredex.Vikings.Server.API;

public class ResearchSpeedupPanel : SpeedupPanel
{
    public ResearchSpeedupPanel()
    {
    }

    protected override float RemainingTime
    {
        get
        {
            // A missing research entry shows as zero seconds left.
            Data.ResearchData research = DataHelper.GetResearchQueueData(Data.QueueKey, false);
            return research != null ? research.RemainingTime : 0f;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        CoreBase.Server.Research.SuccessSpeedUp += ResearchSuccessSpeedUp;
    }

    public override void Clean()
    {
        base.Clean();

        // This must match the subscription in CreateControls so that a cleaned panel stops
        // reacting to research events.
        CoreBase.Server.Research.SuccessSpeedUp -= ResearchSuccessSpeedUp;
    }

    private void ResearchSuccessSpeedUp(UpdateTypes type, Data.ResearchEventData data)
    {
        UpdateScroll();
    }

    protected override SpeedupBlock AddSpeedupBlock()
    {
        var block = new ResearchSpeedupBlock();
        _background.AddChild(block);
        return block;
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        // No city id is sent, unlike the building, craft and march requests.
        CoreBase.Server.Research.SpeedUp(Data.QueueKey, data.Item.Id, data.Money, data.Count);
        data.Result = true;
    }
}
