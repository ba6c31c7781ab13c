using EZData;

/// <summary>A saved set of the hero in the palace's sets tab: its name; a tap opens it.</summary>
public class HeroSetListItem : DynamicControl
{
	private readonly int _setId;
	private readonly Property<string> _privateNameProperty = new Property<string>();

	public HeroSetListItem(int setId, string name)
		: base("Hero/HeroSets/HeroSetListItem")
	{
		_setId = setId;
		Name = name;
	}

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public void Click()
	{
		if (PanelManager.Instance.IsPanelOpening)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		var data = new PanelData();
		data.CityId = CoreBase.Game.User.CurrentCityId;
		data.Set("setId", _setId);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroSetInfoPanel>(), data);
	}
}
