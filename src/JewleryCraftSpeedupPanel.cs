/*
 * Shows the speed-up panel for a jewel craft queue entry. It differs from the item craft panel in
 * three ways: it sets DontCleanPanel, it closes itself at once when the queue key is gone, and it
 * plays a sound before it sends SpeedupJewelCraft. It listens to the same craft speed-up success
 * event as the item craft panel and rebuilds its scroll on each success.
 */
using Braredex.Vikings.Server.API;

public class JewleryCraftSpeedupPanel : SpeedupPanel
{
    public JewleryCraftSpeedupPanel()
    {
    }

    protected override float RemainingTime
    {
        get
        {
            Data.JewelCraftData craft = CoreBase.Game.User.JewelCraftQueue.ContainsKey(Data.QueueKey)
                                            ? CoreBase.Game.User.JewelCraftQueue[Data.QueueKey]
                                            : null;

            return craft != null ? craft.RemainingTime : 0f;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The flag is set after the base controls are built and before the subscription and the
        // queue check.
        DontCleanPanel = true;

        CoreBase.Server.Craft.SuccessSpeedUp += CraftSuccessSpeedUp;

        // The entry can be gone by the time the panel opens. The panel is still subscribed at that
        // point, and the back navigation is delayed instead of immediate.
        if (!CoreBase.Game.User.JewelCraftQueue.ContainsKey(Data.QueueKey))
        {
            // no such event - remove speedup panel
            PanelManager.DelayedBack();
        }
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Craft.SuccessSpeedUp -= CraftSuccessSpeedUp;
    }

    /// <summary>
    /// This is the general craft event, so a speed-up of any craft queue also rebuilds this scroll.
    /// </summary>
    private void CraftSuccessSpeedUp(UpdateTypes type, Data.CraftEventData data)
    {
        UpdateScroll();
    }

    protected override SpeedupBlock AddSpeedupBlock()
    {
        var block = new JewelryCraftSpeedupBlock();
        _background.AddChild(block);
        return block;
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        SoundManager.Instance.PlaySoundByName("apply_subject", string.Empty);
        CoreBase.Server.Craft.SpeedupJewelCraft(Data.CityId, Data.QueueKey, data.Item.Id, data.Money, data.Count);
        data.Result = true;
    }
}
