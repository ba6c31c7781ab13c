using EZData;

/// <summary>
/// The clan creation tab while the player's town stands in another kingdom: why no clan can be
/// made there.
/// </summary>
public class AllianceCreateInAnotherKingdomControl : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public AllianceCreateInAnotherKingdomControl()
		: base("AlliancePanel/AllianceCreateInAnotherKingdomControl")
	{
		Text = Language.Kingdom_Dialog.JarlsWhoAreMembersOfAClanCannotMoveTheirTownsToAnotherKingdom;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }
}
