/// <summary>
/// The view the game shows: the player's city, the world map, the kingdoms map or an alliance
/// member's city.
/// </summary>
public enum GUILocationType
{
    City,
    World,
    Kingdoms,
    AllianceCity
}
