using Braredex.Vikings.Server.API.Dictionary;

/// <summary>The town look among the boosts: on while a look is set; a tap opens the looks' shop.</summary>
public class CityBoostItem : BoostItem
{
	public CityBoostItem()
		: base(BoostType.CitySkin)
	{
	}

	protected override Data.TimerData BoostData
	{
		get
		{
			var skin = CoreBase.Game.User.CurrentCity.BoostSkin;
			return skin != null && skin.RemainingTime > 0 ? skin : null;
		}
	}

	public override void Click()
	{
		if (PanelManager.Instance.IsPanelOpening)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<CityBoostShopPanel>(), new PanelData());
	}
}
