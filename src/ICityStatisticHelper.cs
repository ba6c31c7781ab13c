/// <summary>
/// What fills a town's statistics tabs (UserCityStatisticHelper for the player's own town); the
/// tabs are generic over it.
/// </summary>
public interface ICityStatisticHelper
{
}
