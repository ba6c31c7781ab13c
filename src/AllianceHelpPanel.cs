/// <summary>
/// Captioned window whose title is the help screen's name and whose only content is
/// AllianceHelpPanelContent.
/// </summary>
public class AllianceHelpPanel : CaptionPanel
{
	public AllianceHelpPanel()
    {}

    protected override void CreateControls()
    {
        base.CreateControls();

		Caption = Language.Alliance_PlayerIn_HelpClan_Screen.Win_Name;

		AddChild(new AllianceHelpPanelContent());

    }
}
