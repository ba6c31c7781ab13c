namespace DictionaryInfo
{
    /// <summary>
    /// The group of a building, read from its "category".
    /// </summary>
    public enum BuildingCategory
    {
        None = 0,
        Resource,
        Military,
        Economy
    }
}
