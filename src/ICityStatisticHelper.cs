/// <summary>
/// Where the statistics tabs of a city take their values from (UserCityStatisticHelper for the
/// player's own city); the tabs name it as the type of their helper.
/// </summary>
public interface ICityStatisticHelper
{
}
