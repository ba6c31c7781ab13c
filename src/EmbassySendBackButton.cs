/*
 * Send-back button control that sets its caption on construction and raises the parameterless
 * Clicked event from Click when there is at least one subscriber.
 */
using EZData;

public class EmbassySendBackButton : DynamicControl
{
	private readonly Property<string> _privateButtonTextProperty = new Property<string>();
	public event EmptyHandler Clicked;

	public EmbassySendBackButton() : base("BuildingsPanel/Embassy/ButtonSendBack")
	{
		ButtonText = Language.Common.SendBack;
	}

	public Property<string> ButtonTextProperty
	{
		get { return _privateButtonTextProperty; }
	}

	public string ButtonText
	{
		get { return ButtonTextProperty.GetValue(); }
		set { ButtonTextProperty.SetValue(value); }
	}

	public void Click()
	{
		if (Clicked != null)
			Clicked();
	}
}
