namespace DictionaryInfo
{
    /// <summary>
    /// The kind of a city building, read from the "buildingType" of a building.
    /// </summary>
    public enum BuildingType
    {
        Undefined = 0,
        Castle,
        Wall,
        Manor,
        Storage,
        Food,
        Wood,
        Stone,
        Metal,
        Barracks,
        MilitaryBlock,
        Academy,
        Forge,
        Jewelry,
        Hospital,
        Market,
        Embassy,
        CommandCenter,
        Watchtower,
        PalaceWarrior,
        Projection,
        Allliance
    }
}
