/// <summary>
/// The server's city error codes that Game.ErrorHandler knows; the code names none.
/// </summary>
public enum CityError
{
}
