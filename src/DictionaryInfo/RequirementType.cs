namespace DictionaryInfo
{
    /// <summary>
    /// The kind of a requirement of a condition, read from its "type".
    /// </summary>
    public enum RequirementType
    {
        None = 0,
        Building,
        Research,
        HeroSkill,
        AllianceBuilding,
        AllianceResearch
    }
}
