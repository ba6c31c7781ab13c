
/// <summary>
/// Displays a bonus-gold line: a localized caption and the constructor's amount, formatted with
/// digit separators and prefixed with a plus sign. Both values go into EZData properties.
/// CreateControls calls the virtual Initialize to fill them, so a subclass can supply other texts.
/// </summary>
public class BankAdditionalGoldBlock : DynamicControl
{
	/// <summary>
	/// Fixed at construction, so every Initialize call shows the same amount.
	/// </summary>
	protected readonly float _money;

	private readonly EZData.Property<string> _privateAdditionalGoldTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateAdditionalGoldValueProperty = new EZData.Property<string>();

	public EZData.Property<string> AdditionalGoldTextProperty
	{
		get { return _privateAdditionalGoldTextProperty; }
	}

	public string AdditionalGoldText
	{
		get { return AdditionalGoldTextProperty.GetValue(); }

		set { AdditionalGoldTextProperty.SetValue(value); }
	}

	public EZData.Property<string> AdditionalGoldValueProperty
	{
		get { return _privateAdditionalGoldValueProperty; }
	}

	public string AdditionalGoldValue
	{
		get { return AdditionalGoldValueProperty.GetValue(); }

		set { AdditionalGoldValueProperty.SetValue(value); }
	}

	public BankAdditionalGoldBlock(float money) : base("BankPanel/BankAdditionalGoldBlock")
	{
		_money = money;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Initialize();
	}

	protected virtual void Initialize()
	{
		AdditionalGoldText = Language.Bank_Dialog.BonusGold;
		// Example: money 1500 gives "+" followed by the separator-formatted 1500. The separator
		// character itself comes from Helper.FormatNumberWithSeparator.
		AdditionalGoldValue = "+" + Helper.FormatNumberWithSeparator(_money);
	}
}
