/*
 * Shows one armor's details with storehouse buttons, and adds a warning when this exact armor is
 * in the current hero's armor list while the hero is busy. A hero-change subscription removes the
 * warning once the hero is no longer busy. Clean removes that subscription.
 */
using Braredex.Vikings.Server.API;

public class ArmorDetailsPanel : CaptionPanel
{
	private ArmorDetailsContent _content;

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		Caption = (string)Language.Armors.Armors_Name[Data.ArmorData.Id];
		// Matching uses UniqueId, not Id, so only this armor instance counts, not another armor of
		// the same kind.
		bool find = false;
		foreach (Data.ArmorData item2 in CoreBase.Game.User.CurrentCity.Hero.Armors.List)
		{
			if (item2.UniqueId == Data.ArmorData.UniqueId)
			{
				find = true;
			}
		}
		DontCleanPanel = true;
		this.AddChild<ArmorDetailsContent>(_content = IoCSetup.Resolve<ArmorDetailsContent>());
		this.AddChild<StorehouseArmorButtonsBlock>(IoCSetup.Resolve<StorehouseArmorButtonsBlock>());
		if (CoreBase.Game.User.CurrentCity.Hero.HeroBusy() && find)
		{
			_content.AddWarning();
		}
		CoreBase.Server.Hero.HeroChanged += HeroChangedHandler;
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Server.Hero.HeroChanged -= HeroChangedHandler;
	}

	private void HeroChangedHandler(UpdateTypes type, Data.HeroEventData data)
	{
		if (!CoreBase.Game.User.CurrentCity.Hero.HeroBusy())
		{
			_content.RemoveWarning();
		}
		Update();
	}
}
