/// <summary>
/// What a research's bonus line shows: the research's own value, the experience or the power it
/// gives.
/// </summary>
public enum ResearchBonusType
{
    Value,
    Xp,
    Power
}
