/*
 * Once its controls are created, fills the bound text with the fixed localized message that a
 * location captured by a jarl of your own clan cannot be attacked.
 */
using EZData;

class ClanMemberText : DynamicControl
{
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public ClanMemberText()
            : base("World/ClanMemberBlockText")
    { }

    public Property<string> TextProperty { get { return _privateTextProperty; } }

    public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

    protected override void CreateControls()
    {
        base.CreateControls();
        Text = Language.Locations_Dialog.CannotAttackLocationCapturedByJarlOfYourClan;
    }
}
