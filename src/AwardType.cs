/// <summary>
/// The kind of a quest's or task's award, read from the dictionary's "presentType" or "type": the
/// same numbers as Braredex.Vikings.Server.API.Dictionary.PresentType.
/// </summary>
public enum AwardType
{
    Xp = 0,
    Money = 1,
    Item = 2,
    Resource = 3,
    Unit = 4,
    Material = 5,
    VipPoint = 8
}
