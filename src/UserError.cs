/// <summary>
/// The server's user error codes that Game.ErrorHandler knows.
/// </summary>
public enum UserError
{
    You_are_not_permitted_access_to_the_game = 102
}
