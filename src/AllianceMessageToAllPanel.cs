//Alliance/Windows/Panels/AllianceMessageToAllPanel.cs

using Data;
using Braredex.Vikings.Server.API;

/// <summary>
/// Window for the clan-wide message. It sets the caption, calls the TopBorder hook (empty here),
/// then adds the content resolved from the IoC container.
/// </summary>
public class AllianceMessageToAllPanel : CaptionPanel
{
    public AllianceMessageToAllPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.Alliance_PlayerIn_MessageToAllClanParticipants_Screen.Win_Name;
        TopBorder();
        AddChild(IoCSetup.Resolve<AllianceMessageToAllPanelContent>());
    }

    protected virtual void TopBorder()
    {
    }
}
