/*
 * Shows a progress entry for one building queue, either construction/upgrade or demolition, fixed
 * by the isDestroy flag given at construction. That flag picks which queue key, DestroyKey or
 * QueueKey, goes to the speedup panel and to the free-completion server call. It also turns off
 * alliance help.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class BuildingProgressItem : ProgressItem
{
    public Data.BuildingData QueueData { get; private set; }
    private readonly Data.BuildingData _data;

    public BuildingProgressItem(Data.BuildingData building, bool isDestroy) : base(building)
    {
		_data = building;
        _checkFreeAcceleration = true;
        QueueData = building;
        IsDestroy = isDestroy;
        // Demolition takes priority over level. Otherwise Level 1 reads as constructing, and any
        // higher level, for example 3, reads as upgrading.
        ActionName = isDestroy ? Language.City_Dialog.DemolishingBuilding : building.Level > 1 ? Language.City_Dialog.UpgradingBuilding : Language.City_Dialog.ConstructingBuilding;
    }

    protected override bool Helpable
    {
        get { return true; }
    }

    public bool IsDestroy { get; private set; }

    public override void Accelerate()
    {
        PanelManager.ShowBuildingSpeedup(QueueData.CityId, IsDestroy ? QueueData.DestroyKey : QueueData.QueueKey, IsDestroy);
    }

    public override void FreeAccelerate()
    {
        if (IsDestroy)
        {
            CoreBase.Server.Building.DestroyComplete(QueueData.CityId, QueueData.DestroyKey);
        }
        else
        {
            CoreBase.Server.Building.Complete(QueueData.CityId, QueueData.QueueKey);
        }
    }

    public override void HelpProcess()
    {
        if (!IsHelpAvailable)
            return;

        CoreBase.Server.Alliance.RequestConstructHelp(QueueData.CityId, QueueData.QueueKey);
    }

    public override void IconClick()
    {
        if(_data == null)
			return;
			
		Data.BuildingData buildingData;
		// The building is looked up again by key in the current city's building map, not taken
		// from the stored queue data.
		CoreBase.Game.User.CurrentCity.Buildings.TryGetValue(_data.Key, out buildingData);
		
		PanelManager.OpenBuildingPanel(buildingData, -1, -1, -1.0f);
    }

    public override bool IsHelpAvailable
    {
        // Help is offered only for build or upgrade queues with no existing ConstructBuilding help
        // request for this queue key and city. HelpProcess checks this first, so repeated clicks
        // do not send a second request.
        get { return !IsDestroy && !CoreBase.Game.User.ContainsUserHelpRequest(HelpType.ConstructBuilding, QueueData.QueueKey, QueueData.CityId); }
    }
}
