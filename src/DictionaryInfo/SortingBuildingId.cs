namespace DictionaryInfo
{
    /// <summary>
    /// Ids of the buildings whose views sort or draw apart from the others (compared with a
    /// building's id).
    /// </summary>
    public enum SortingBuildingId
    {
        Mini_Castle = 1,
        Wall = 2,
        Tavern = 3,
        TroopsCamp = 4,
        WatchTower = 5
    }
}
