/*
 * Shows the name of the hero set whose id is stored under "setId" in Data and, on click, opens
 * CreateChangeHeroSetDialog in edit mode for that set. CreateControls reads the name from the
 * current city's hero sets and subscribes to HeroSetChanged so a rename refreshes SetName; Clean
 * detaches it.
 */
using EZData;
using Braredex.Vikings.Server.API;

public class HeroSetChangeNameBlock : DynamicControl
{
	private readonly Property<string> _privateSetNameProperty = new Property<string>();


	public Property<string> SetNameProperty { get { return _privateSetNameProperty; } }

	public string SetName
	{
		get
		{
			return SetNameProperty.GetValue();
		}

		set
		{
			SetNameProperty.SetValue(value);
		}
	}

	#region Methods

	public HeroSetChangeNameBlock() : base("Hero/HeroSets/HeroSetChangeNameBlock")
	{
	}

	public void ChangeBtnClick()
	{
		// HeroSetInfoBlock writes a "renameDisabled" key of the same name to true when a delete is
		// confirmed; while it is true, clicks do nothing.
		if (this.Data.Get<bool>("renameDisabled"))
		{
			return;
		}

		SoundManager.Instance.PlaySoundByName("click_base");
		PanelData panelData = new PanelData();
		// The dialog receives the set id and edit=true.
		panelData.Set("setId", (object)this.Data.Get<int>("setId"));
		panelData.Set("edit", (object)true);
		PanelManager.Instance.OpenPanel(
				IoCSetup.ResolveType<CreateChangeHeroSetDialog>(),
				panelData
				);
	}

	public override void Clean()
	{
		base.Clean();

		CoreBase.Game.HeroManager.HeroSetChanged -= HeroSetChangedHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		int setId = this.Data.Get<int>("setId");
		Data.HeroSetData setData = CoreBase.Game.User.CurrentCity.Hero.Sets[setId];
		SetName = setData.Name;
		CoreBase.Game.HeroManager.HeroSetChanged += HeroSetChangedHandler;
	}

	private void HeroSetChangedHandler(UpdateTypes type, System.Collections.Generic.List<int> keys)
	{
		int setId = this.Data.Get<int>("setId");

		switch (type)
		{
			case (UpdateTypes.Update):
				// Only Update events whose key list contains this set's id refresh the name; every
				// other update type is ignored.
				if (keys.Contains(setId))
				{
					Data.HeroSetData setData = CoreBase.Game.User.CurrentCity.Hero.Sets[setId];
					SetName = setData.Name;
				}
				break;
		}
	}

	#endregion

}
