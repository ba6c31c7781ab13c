using Braredex.Vikings.Server.API;

/// <summary>
/// Columns of a march's details, each valued at the watchtower level from which it is shown for an
/// incoming attack (DataHelper.CanShowMarchValue takes the level as an int). The march type names
/// the attacker, so it shows from the level MarchInfoBase asks for the target user.
/// </summary>
public enum MarchColumn
{
	Type = MarchValue.TargetUser
}
