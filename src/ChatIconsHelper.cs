using Braredex.Vikings.Server.API;

/// <summary>
/// Sprite names of the rank and VIP icons shown beside a chat line's sender.
/// </summary>
public static class ChatIconsHelper
{
	/// <summary>
	/// The rank icons count down from 6 by role value, as in the alliance rank dialog: role 2 gives
	/// "4".
	/// </summary>
	public static string GetRankIconNameByRank(AllianceMemberRoleType rank)
	{
		return (6 - (int)rank).ToString();
	}

	/// <summary>
	/// "vip" plus the level, as the world map's name badges use, e.g. "vip5".
	/// </summary>
	public static string GetVipIconNameByVipLevel(int vipLevel)
	{
		return "vip" + vipLevel;
	}
}
