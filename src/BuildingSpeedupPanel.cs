/*
 * Shows the speed-up panel for a building construction or demolition queue. RemainingTime and
 * UseClickHandler both read the "isDestroy" flag from the panel data, so the time shown and the
 * server request sent always target the same queue. CreateControls subscribes to the building
 * speed-up success event and Clean unsubscribes it, and each success rebuilds the scroll.
 */
using Braredex.Vikings.Server.API;

using UnityEngine;

public class BuildingSpeedupPanel : SpeedupPanel
{
    public BuildingSpeedupPanel()
    {
    }

    protected override float RemainingTime
    {
        get
        {
            // A true flag reads the demolition queue and a false flag reads the construction
            // queue, both keyed by queue key and city.
            bool isDestroy = Data.Get<bool>("isDestroy");

            Data.BuildingData build = isDestroy
                                          ? DataHelper.GetBuildingDestroyData(Data.QueueKey, Data.CityId)
                                          : DataHelper.GetBuildingQueueData(Data.QueueKey, Data.CityId, false);

            // A missing queue entry, for example one that has already finished, shows as zero
            // seconds left.
            return build != null ? build.RemainingTime : 0f;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Clean removes this subscription, so the two calls must stay paired.
        CoreBase.Server.Building.SuccessSpeedUp += BuildingSuccessSpeedUp;
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Building.SuccessSpeedUp -= BuildingSuccessSpeedUp;
    }

    private void BuildingSuccessSpeedUp(UpdateTypes type, Data.BuildingEventData data)
    {
        UpdateScroll();
    }

    protected override SpeedupBlock AddSpeedupBlock()
    {
        var block = new BuildingSpeedupBlock();
        _background.AddChild(block);
        return block;
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        if (Data.Get<bool>("isDestroy"))
        {
            CoreBase.Server.Building.DestroySpeedUp(Data.CityId, Data.QueueKey, data.Item.Id, data.Money, data.Count);
        }
        else
        {
            CoreBase.Server.Building.SpeedUp(Data.CityId, Data.QueueKey, data.Item.Id, data.Money, data.Count);
        }

        // Result is set as soon as the request is sent, without waiting for the server's answer.
        data.Result = true;
    }
}
