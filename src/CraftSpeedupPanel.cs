/*
 * Shows the speed-up panel for an item craft queue entry. The remaining time comes from the user's
 * craft queue by queue key, with zero for a missing entry. The panel listens for craft speed-up
 * success while it is built and rebuilds its scroll on each success. Items are spent through
 * SpeedupCraft.
 */
using Braredex.Vikings.Server.API;

public class CraftSpeedupPanel : SpeedupPanel
{
    public CraftSpeedupPanel()
    {
    }

    protected override float RemainingTime
    {
        get
        {
            // The key is checked first, so a missing entry becomes null rather than an indexer
            // lookup on an absent key.
            Data.CraftData craft = CoreBase.Game.User.CraftQueue.ContainsKey(Data.QueueKey)
                                       ? CoreBase.Game.User.CraftQueue[Data.QueueKey]
                                       : null;

            return craft != null ? craft.RemainingTime : 0f;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        CoreBase.Server.Craft.SuccessSpeedUp += CraftSuccessSpeedUp;
    }

    public override void Clean()
    {
        base.Clean();
        // This must match the subscription in CreateControls so that a cleaned panel no longer
        // reacts to speed-up events.
        CoreBase.Server.Craft.SuccessSpeedUp -= CraftSuccessSpeedUp;
    }

    private void CraftSuccessSpeedUp(UpdateTypes type, Data.CraftEventData data)
    {
        UpdateScroll();
    }

    protected override SpeedupBlock AddSpeedupBlock()
    {
        var block = new CraftSpeedupBlock();
        _background.AddChild(block);
        return block;
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        CoreBase.Server.Craft.SpeedupCraft(Data.CityId, Data.QueueKey, data.Item.Id, data.Money, data.Count);
        data.Result = true;
    }
}
