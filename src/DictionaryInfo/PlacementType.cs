namespace DictionaryInfo
{
    /// <summary>
    /// Where a building may stand: a resource cell, a residential cell, or one fixed cell (then
    /// the cell names the building).
    /// </summary>
    public enum PlacementType
    {
        NotSet = 0,
        Resource,
        Residential,
        Fixed
    }
}
