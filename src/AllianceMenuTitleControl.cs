/*
 * Shows the heading of the alliance menu by filling its one bound caption with a localized title
 * when the controls are created.
 */
using EZData;

public class AllianceMenuTitleControl : DynamicControl
{
    #region Fields

    private readonly Property<string> _menuCaptionProperty = new Property<string>();

    #endregion

    #region Properties

    [DataProperty]
    public Property<string> MenuCaptionProperty
    {
        get { return _menuCaptionProperty; }
    }

    public string MenuCaption
    {
        get { return MenuCaptionProperty.GetValue(); }
        set { MenuCaptionProperty.SetValue(value); }
    }

    #endregion

    public AllianceMenuTitleControl()
        : base("AlliancePanel/AllianceMenuTitleControl")
    {
        
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Set after base.CreateControls, so the caption is filled once the base control has
        // finished building.
        MenuCaption = Language.Alliance_PlayerIn_Dialog.MenuOfClan;
    }
}
