using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The jewel slots of one of the player's own armour pieces: a tap on an empty slot opens the
/// choice of a jewel to set there (InsertJewelPanel), on a filled one the jewel's information to
/// take it out; the slots follow the piece's updates.
/// </summary>
public class ArmorJewelBlock : EnemyArmorJewelBlock
{
	private Data.ArmorData _armor;

	protected override void CreateControls()
	{
		_armor = Data.ArmorData;
		base.CreateControls();
		CoreBase.Game.CraftManager.ArmorChanged += ArmorChangedHandler;
		CoreBase.Game.HeroManager.HeroArmorChanged += HeroArmorChangedHandler;
	}

	public override void Clean()
	{
		CoreBase.Game.CraftManager.ArmorChanged -= ArmorChangedHandler;
		CoreBase.Game.HeroManager.HeroArmorChanged -= HeroArmorChangedHandler;
		base.Clean();
	}

	/// <summary>The piece is worn by the current city's hero.</summary>
	private bool IsHeroArmor
	{
		get { return CoreBase.Game.User.CurrentCity.Hero.Armors.List.Exists(a => a.UniqueId == _armor.UniqueId); }
	}

	/// <summary>A slot's tap; jewel is null for an empty slot.</summary>
	public void SlotClick(int slot, DictionaryInfo.Jewel jewel, MaterialClassType classType)
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		var data = new PanelData();
		data.CityId = CoreBase.Game.User.CurrentCityId;
		data.Set("armorData", _armor);
		data.Set("heroArmor", IsHeroArmor);
		data.Set("jewelSlot", slot);
		if (jewel == null)
		{
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<InsertJewelPanel>(), data);
			return;
		}
		data.Set("state", JewelryInformationDialog.JewelryInformationState.Extract);
		data.Set("jewel", jewel);
		data.Set("class", classType);
		PanelManager.Instance.OpenPanel(typeof(JewelryInformationDialog), data);
	}

	private void ArmorChangedHandler(UpdateTypes type, Data.ArmorData armor)
	{
		if (type != UpdateTypes.Remove && armor.UniqueId == _armor.UniqueId) UpdateTiles(armor);
	}

	private void HeroArmorChangedHandler(int cityId, List<Data.ArmorData> armors)
	{
		var armor = armors.Find(a => a.UniqueId == _armor.UniqueId);
		if (armor != null) UpdateTiles(armor);
	}

	private void UpdateTiles(Data.ArmorData armor)
	{
		_armor = armor;
		foreach (var tile in GetChilds<EnemyArmorJewelTile>())
		{
			tile.UpdateView(armor);
		}
	}
}
