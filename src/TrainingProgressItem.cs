/*
 * Progress entry for a unit training queue item, labelled as training warriors. Its acceleration
 * opens the training speed-up panel for its own city and queue key.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class TrainingProgressItem : ProgressItem
{
    public TrainingProgressItem(Data.UnitData unit) : base(unit)
    {
        QueueData = unit;
        ActionName = Language.City_Dialog.TrainingWarriors;
    }

    public Data.UnitData QueueData { get; private set; }

    public override void Accelerate()
    {
        PanelManager.ShowUnitTrainingSpeedup(QueueData.CityId, QueueData.QueueKey);
    }

    /// <summary>
    /// Opens the first Barracks of the player's current city, passing 2 as the second argument, and
    /// does nothing if there is none. base.IconClick is not called.
    /// </summary>
    public override void IconClick()
    {
        var buildings = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Barracks, CoreBase.Game.User.CurrentCityId);
        if (buildings.Count == 0)
        {
            return;
        }

        PanelManager.OpenBuildingPanel(buildings[0], 2);
    }
}
