/// <summary>The size of an army block.</summary>
public interface IArmyBaseBlockHelper
{
    Point GetPreferableSize(ArmyBaseBlock block);
}
