/// <summary>
/// The kind of an award of a quest or a login bonus, read from its "presentType" (or "type").
/// </summary>
public enum AwardType
{
    None = 0,
    Item,
    Material,
    Money,
    Resource,
    Unit,
    Xp,
    VipPoint
}
