/*
 * Prefab paths and text markup tags shared by the player-rename, avatar and hero-rename item
 * descriptions.
 */
using Braredex.Vikings.Server.API.Dictionary;

// Add-On: Change Player Name Block Constants
public class ChangePlayerNameBlockConst
{
	public const string LoggedInPrefabPath = "ChangePlayerName/ChangePlayerNameFacebook";
	public const string NotLoggedInPrefabPath = "ChangePlayerName/ChangePlayerName";
	/// <summary>
	/// Callers open the description with this colour and close it with a trailing "[-]".
	/// </summary>
	public const string RenameColor = "[461e1a]";
	/// <summary>
	/// NamePrefix and NameSuffix bracket an item name; the suffix closes both the bold tag and the
	/// colour.
	/// </summary>
	public const string NamePrefix = "[6b3005][b]";
	public const string NameSuffix = "[/b][-]";
}
