/// <summary>
/// The skin's size of an ArmyBaseBlock (Veltelix.ArmyBaseBlockHelper).
/// </summary>
public interface IArmyBaseBlockHelper
{
    Point GetPreferableSize(ArmyBaseBlock block);
}
