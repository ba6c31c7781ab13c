/// <summary>
/// Progress entry for a warrior recovery queue item that keeps the RecoveryData it was built from
/// and shows the recovering-warriors label. An icon click opens the first Hospital of the player's
/// current city, or does nothing if there is none. Acceleration opens the hospital speed-up panel
/// with the entry's own city and queue key.
/// </summary>
public class RecoveryProgressItem : ProgressItem
{
    public RecoveryProgressItem(Data.RecoveryData queueData) : base(queueData)
    {
        QueueData = queueData;
        ActionName = Language.City_Dialog.RecoveringWarriors;
    }

    public Data.RecoveryData QueueData { get; private set; }
   

    public override void IconClick()
    {
        base.IconClick();

        var buildings = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Hospital, CoreBase.Game.User.CurrentCityId);
        if (buildings.Count == 0)
        {
            return;
        }

        PanelManager.OpenBuildingPanel(buildings[0]);
    }

    public override void Accelerate()
    {
        PanelManager.ShowHospitalSpeedup(QueueData.CityId, QueueData.QueueKey);
    }
    
}
