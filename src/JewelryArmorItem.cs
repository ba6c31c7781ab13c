using EZData;

/// <summary>
/// One armour piece in a list of the player's armour: its name, level and a ribbon in the colour
/// of its class (the subclass picks it). A tap opens its details, whose jewel slots set and take
/// out jewels.
/// </summary>
public class JewelryArmorItem : DynamicControl
{
	protected readonly Data.ArmorData _data;
	protected readonly DictionaryInfo.Armor _armor;

	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateIconProperty = new Property<string>();
	private readonly Property<string> _privateBackgroundClassProperty = new Property<string>();

	public JewelryArmorItem(Data.ArmorData data, DictionaryInfo.Armor armor)
		: base("BuildingsPanel/Jewelry/Inlay/JewelryArmorItem")
	{
		_data = data;
		_armor = armor;
	}

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> IconProperty { get { return _privateIconProperty; } }
	public string Icon { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }

	public Property<string> BackgroundClassProperty { get { return _privateBackgroundClassProperty; } }
	public string BackgroundClass { get { return BackgroundClassProperty.GetValue(); } set { BackgroundClassProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		Name = _armor.Name;
		Icon = _armor.IconURL;
		SetBackgroundClass();
	}

	protected virtual void SetBackgroundClass()
	{
	}

	public void Click()
	{
		if (PanelManager.Instance.IsPanelOpening)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.OpenStorehouseArmorPanel(_data, _armor);
	}
}
