/// <summary>
/// Adds no members of its own, so everything it does comes from CoreBase.
/// </summary>
public class Core : CoreBase
{
}
