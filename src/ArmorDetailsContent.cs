using EZData;

/// <summary>
/// One of the player's armour pieces (PanelData.ArmorData): its description, jewels and bonuses,
/// and a warning while it is on a hero away on a march. Subclasses add the top controls and the
/// jewel block.
/// </summary>
public class ArmorDetailsContent : DynamicControl
{
	protected Scroll _scroll;

	private readonly Property<bool> _privateWarningVisibleProperty = new Property<bool>();
	private readonly Property<string> _privateWarningTextProperty = new Property<string>();

	public ArmorDetailsContent(string prefabName = "EmptyControlWithBackground")
		: base(prefabName)
	{
	}

	public Property<bool> WarningVisibleProperty { get { return _privateWarningVisibleProperty; } }
	public bool WarningVisible { get { return WarningVisibleProperty.GetValue(); } set { WarningVisibleProperty.SetValue(value); } }

	public Property<string> WarningTextProperty { get { return _privateWarningTextProperty; } }
	public string WarningText { get { return WarningTextProperty.GetValue(); } set { WarningTextProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		AddTopControls();
		_scroll = AddChild(new Scroll());
		_scroll.AddChild(IoCSetup.Resolve<EnemyArmorDescriptionBlock>());
		AddJewelBlock();
		_scroll.AddChild(IoCSetup.Resolve<ArmorBonusBlock>());
	}

	public override void Clean()
	{
		_scroll = null;
		base.Clean();
	}

	protected virtual void AddTopControls()
	{
	}

	protected virtual void AddJewelBlock()
	{
		_scroll.AddChild(new ArmorJewelBlock());
	}

	/// <summary>The piece is on the hero, who is away: it cannot be changed now.</summary>
	public void AddWarning()
	{
		WarningText = Language.SetHero.YouCantAtivateSetUntilHeroOnMarch;
		WarningVisible = true;
		Update();
	}

	public void RemoveWarning()
	{
		WarningVisible = false;
		Update();
	}
}
