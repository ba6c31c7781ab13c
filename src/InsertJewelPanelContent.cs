using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The content of InsertJewelPanel: the jewels the player holds, for the armour and jewel slot of
/// the panel's data ("armorData", "heroArmor", "jewelSlot"); a tap on one shows it in
/// JewelryInformationDialog's Insert state, whose button sets it there.
/// </summary>
public class InsertJewelPanelContent : JewelryElementsBlock
{
	protected override void CreateControls()
	{
		base.CreateControls();
		OnJewelClickEvent += JewelClickHandler;
	}

	private void JewelClickHandler(int type, MaterialClassType classType, int count)
	{
		var data = new PanelData();
		data.Set("state", JewelryInformationDialog.JewelryInformationState.Insert);
		data.Set("armorData", GetData<Data.ArmorData>("armorData"));
		data.Set("heroArmor", GetData<bool>("heroArmor"));
		data.Set("jewelSlot", GetData<int>("jewelSlot"));
		data.Set("jewel", CoreBase.Game.Dictionary.Jewels[type]);
		data.Set("jewelType", type);
		data.Set("class", classType);
		data.Set("classType", classType);
		PanelManager.Instance.OpenPanel(typeof(JewelryInformationDialog), data);
	}
}
