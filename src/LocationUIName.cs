/// <summary>
/// Player name label: the name in NameColor, prefixed by the alliance tag in AllyColor when the
/// alliance Id is nonzero. A nonzero VIP level shows sprite "vip" plus that level.
/// </summary>
public class LocationUIName : LocationUINameBaseWithAlliance
{
	protected override string GetTextForLabel(Data.UserData user, Data.AllianceData ally)
	{
		var name = string.Format("[{0}]{1}[-]", NameColor, user.Name);
		return ally == null || ally.Id == 0 ? name : string.Format("[{0}][{1}][-] {2}", AllyColor, ally.Tag, name);
	}
	
	protected override void InitVip(Data.UserData user, Data.AllianceData ally)
	{
		var value = user.VipLevel;
		VipIcon.gameObject.SetActive(value != 0);
		if(value != 0)
		{
			VipIcon.spriteName = "vip" + value;
		}
	}
}
