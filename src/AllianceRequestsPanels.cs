//Alliance/Windows/Panels/AllianceRequestsPanels.cs

using Data;
using Braredex.Vikings.Server.API;

#region in

/// <summary>
/// Window for incoming join requests. Its content is resolved with FriendshipRequest, and count
/// updates from the content are passed on to UpdateCounters.
/// </summary>
public class AllianceIncomingRequestsPanel : CaptionPanel
{
    /// <summary>
    /// Raised with each count the content reports. It may be left unset.
    /// </summary>
    public ParameterHandler<int> UpdateCounters;
    public AllianceIncomingRequestsPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.Alliance_PlayerIn_ApplicationsForMembership_Screen.Win_Name;
        TopBorder();
        var content = IoCSetup.Resolve<AllianceRequestsPanelContent>(MessageType.FriendshipRequest);
        content.UpdateCounters += UpdateCountersHandler;
        AddChild(content);
    }

    protected virtual void TopBorder()
    {
    }

    /// <summary>
    /// Forwards the content's count only when a listener is attached.
    /// </summary>
    private void UpdateCountersHandler(int count)
    {
        if (UpdateCounters != null)
        {
            UpdateCounters(count);
        }
    }
}
#endregion

#region out

/// <summary>
/// Same as the incoming panel, but lists sent invitations by resolving the content with
/// FriendshipRequestConfirm.
/// </summary>
public class AllianceOutcomingRequestsPanel : CaptionPanel
{
    public ParameterHandler<int> UpdateCounters;
    public AllianceOutcomingRequestsPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.Alliance_PlayerIn_SentInvitations_Screen.Win_Name;
        TopBorder();
        var content = IoCSetup.Resolve<AllianceRequestsPanelContent>(MessageType.FriendshipRequestConfirm);
        content.UpdateCounters += UpdateCountersHandler;
        AddChild(content);
    }

    protected virtual void TopBorder()
    {
    }

    /// <summary>
    /// Forwards the content's count only when a listener is attached.
    /// </summary>
    private void UpdateCountersHandler(int count)
    {
        if (UpdateCounters != null)
        {
            UpdateCounters(count);
        }
    }
}
#endregion
