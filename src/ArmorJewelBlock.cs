/// <summary>
/// The jewel slots of one of the player's own armour pieces; Insert opens the panel that sets
/// jewels into it.
/// </summary>
public class ArmorJewelBlock : EnemyArmorJewelBlock
{
	public void InsertClick()
	{
		if (Data == null || Data.ArmorData == null)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		var data = new PanelData();
		data.CityId = Data.CityId;
		data.ArmorData = Data.ArmorData;
		data.Set("armorData", Data.ArmorData);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<InsertJewelPanel>(), data);
	}
}
