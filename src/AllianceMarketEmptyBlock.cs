/// <summary>
/// Empty-state message with an order button labelled from Language.Common.Procure. The button
/// leaves the current panel and opens the IoC-resolved catalog panel with fresh panel data. The
/// default prefab applies unless a caller passes another, and CreateControls calls UnitsUpdated
/// after setting the label.
/// </summary>
public class AllianceMarketEmptyBlock : MessageBlock
{
	private readonly EZData.Property<string> _privateOrderButtonTextProperty = new EZData.Property<string>();

	public AllianceMarketEmptyBlock(string text, string prefab = "AlliancePanel/AllianceMarket/AllianceCatalogEmptyBlock")
		: base(text, prefab)
	{
	}

	public EZData.Property<string> OrderButtonTextProperty
	{
		get
		{
			return _privateOrderButtonTextProperty;
		}
	}

	public string OrderButtonText
	{
		get
		{
			return OrderButtonTextProperty.GetValue();
		}
		set
		{
			OrderButtonTextProperty.SetValue(value);
		}
	}

	public void Order()
	{
		PanelManager.Back();
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceCatalogPanel>(), new PanelData());
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		OrderButtonText = Language.Common.Procure;
		UnitsUpdated();
	}
}
