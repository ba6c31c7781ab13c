/*
 * Shows the reward for connecting Facebook. CreateControls sets the price text to the bonus value
 * from the common-constants dictionary with a plus sign in front, and sets the localised award
 * texts and the Take button label. Close goes back one panel.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

internal class FBConnectAwardBlock : DynamicControl
{
	protected bool _waitingForUse;
	public FBConnectAwardBlock() : base("FBConnect/FBConnectAwardDialog") {}

	/// <summary>
	/// The price here is a preformatted string, unlike the int prices in the rename and avatar
	/// blocks.
	/// </summary>
	private readonly Property<string> _privatePriceProperty = new Property<string>();
	public Property<string> PriceProperty
	{
		get
		{
			return this._privatePriceProperty;
		}
	}

	public string Price
	{
		get
		{
			return this.PriceProperty.GetValue();
		}

		set
		{
			this.PriceProperty.SetValue(value);
		}
	}
	
	private readonly Property<string> _privateCloseButtonTextProperty = new Property<string>();
	public Property<string> CloseButtonTextProperty
	{
		get
		{
			return this._privateCloseButtonTextProperty;
		}
	}

	public string CloseButtonText
	{
		get
		{
			return this.CloseButtonTextProperty.GetValue();
		}

		set
		{
			this.CloseButtonTextProperty.SetValue(value);
		}
	}
	
	private readonly Property<string> _privateYourAwardProperty = new Property<string>();
	public Property<string> YourAwardProperty
	{
		get
		{
			return this._privateYourAwardProperty;
		}
	}

	public string YourAward
	{
		get
		{
			return this.YourAwardProperty.GetValue();
		}

		set
		{
			this.YourAwardProperty.SetValue(value);
		}
	}
	
	private readonly Property<string> _privateYourAwardDescriptionProperty = new Property<string>();
	public Property<string> YourAwardDescriptionProperty
	{
		get
		{
			return this._privateYourAwardDescriptionProperty;
		}
	}

	public string YourAwardDescription
	{
		get
		{
			return this.YourAwardDescriptionProperty.GetValue();
		}

		set
		{
			this.YourAwardDescriptionProperty.SetValue(value);
		}
	}
	
	/// <summary>
	/// Bound to the button labelled by CloseButtonText; it only calls PanelManager.Back.
	/// </summary>
	public void Close()
	{
		PanelManager.Back();
	}
	
	protected override void CreateControls()
	{
		base.CreateControls();
		
		// Example: a bonus value of 1500 shows as "+" followed by 1500 formatted by
		// Helper.FormatNumberWithSeparator.
		Price = "+" + Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.Commons[CommonConstants.FBConnectionBonus].Value);
		CloseButtonText = Language.Common.Take;
		YourAwardDescription = Language.FB_Connect_Dialog.SuccessfulActivateFBConnect;
		YourAward = Language.FB_Connect_Dialog.PlayerRewardText;
	}
}
