/*
 * Shows the alliance chat room, or a warning control when the user has no alliance. When the user
 * has an alliance, the tab requests the alliance info and builds the header, message list and
 * input only when the AllianceInfo reply arrives. Server alliance events switch the tab between
 * the two states: AllianceAdded swaps the warning for chat controls, and AllianceRemoved does the
 * reverse. The AllianceInfo handler detaches itself after its first call, so it handles only one
 * reply. Clean detaches the handlers that CreateControls attached.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;

public class AllianceChatTab : BaseChatTab
{
    private DynamicControl _warningMessage;
    private ChatAllianceHeader _chatAllianceHeader;
    /// <summary>
    /// Set from the AllianceInfo reply or the AllianceAdded event and cleared on removal; AddHeader
    /// passes it to the header, so it must be set before chat controls are added.
    /// </summary>
    private Data.AllianceData _allianceData;

    protected VBorderSpacingControl _spacingoControl;

    public AllianceChatTab() : base(ChatRoomType.Alliance)
    { }

    public override void Clean()
    {
        // base.Clean calls RemoveChatControls, which dispatches to this class's override, so the
        // header and spacing are removed before the alliance handlers are detached.
        base.Clean();

        CoreBase.Server.Alliance.AllianceAdded -= AllianceOnAllianceAdded;
        CoreBase.Server.Alliance.AllianceRemoved -= AllianceOnAllianceRemoved;
        CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoGetted;
        CoreBase.Server.Alliance.AllianceRemoveUser -= AllianceRemoveUserHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Without an alliance, only the warning is shown; chat controls are built later by
        // AllianceOnAllianceAdded.
        if (CoreBase.Game.User.Alliance == null)
            AddWarningControl();
        else
        {
            CoreBase.Game.AllianceManager.GetAllianceInfo(CoreBase.Game.User.Alliance.Id);
            // The chat controls are built only in AllianceInfoGetted, when this requested info
            // arrives.
            CoreBase.Server.Alliance.AllianceInfo += AllianceInfoGetted;
            CoreBase.Server.Alliance.AllianceRemoveUser += AllianceRemoveUserHandler;
        }

        // Added and removed are attached in both branches so the tab can switch state in either
        // direction.
        CoreBase.Server.Alliance.AllianceAdded += AllianceOnAllianceAdded;
        CoreBase.Server.Alliance.AllianceRemoved += AllianceOnAllianceRemoved;
    }

    private void AllianceInfoGetted(Data.AllianceData allianceData)
    {
        // Detaching on the first reply keeps later AllianceInfo events from adding a second header
        // and message list.
        CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoGetted;

        _allianceData = allianceData;
        AddChatControls();
        Update();
    }

    private void AllianceOnAllianceRemoved()
    {
        _allianceData = null;

        RemoveChatControls();
        AddWarningControl();
    }

    private void AllianceOnAllianceAdded(Data.AllianceData allianceData)
    {
        _allianceData = allianceData;

        RemoveWarningControl();
        AddChatControls();
    }

    /// <summary>
    /// Reads User.Alliance.Id, so it expects the user to still have an alliance when this event
    /// fires.
    /// </summary>
    private void AllianceRemoveUserHandler()
    {
        // Get Information
        CoreBase.Game.AllianceManager.GetAllianceInfo(CoreBase.Game.User.Alliance.Id);
    }

    

    /// <summary>
    /// Adds a spacing of 10 followed by a header built from the current _allianceData.
    /// </summary>
    protected virtual void AddHeader()
    {
        _spacingoControl = new VBorderSpacingControl(10);
        _chatAllianceHeader = new ChatAllianceHeader(_allianceData);

        AddChild(_spacingoControl);
        AddChild(_chatAllianceHeader);
    }

    protected override void AddChatControls()
    {
        // The header children are added before the base message list and input.
        AddHeader();
        
        base.AddChatControls();

        // Messages are loaded after base.AddChatControls because AddMessage writes into the
        // container created there.
        CreateMessages();
    }

    protected override void RemoveChatControls()
    {
        // The null checks let this run from Clean when the tab only ever showed the warning.
        if (_spacingoControl != null)
        {
            RemoveChild(_spacingoControl);
            _spacingoControl.Clean();
        }

        if (_chatAllianceHeader != null)
        {
            RemoveChild(_chatAllianceHeader);
            _chatAllianceHeader.Clean();
        }

        _spacingoControl = null;
        _chatAllianceHeader = null;
        base.RemoveChatControls();
    }

    protected override BaseMessage CreateMessage(Data.ChatData message)
    {
        // A sender who is not found among the alliance members keeps the default role.
        AllianceMemberRoleType role = default(AllianceMemberRoleType);
        List<Data.AllianceMemberData> allianceMembers = CoreBase.Game.User.AllianceMembers.List;
        // Linear search of the member list for the sender's user id; the first match wins.
        for (int i = 0; i < allianceMembers.Count; i++)
        {
            Data.AllianceMemberData member = allianceMembers[i];
            if (member.User.Id != message.UserId)
                continue;

            role = member.Role;
            break;
        }

        BaseMessage item = IoCSetup.Resolve<BaseMessage>(message, _chatFieldControl, role);
        return item;
    }

    private void AddWarningControl()
    {
        _warningMessage = AddChild(new DynamicControl("ChatPanel/ChatAllyanceWarning"));
        Update();
    }

    private void RemoveWarningControl()
    {
        // Returns early when no warning is shown, so calling it twice does nothing.
        if (_warningMessage == null)
            return;

        _warningMessage.Clean();
        _warningMessage = null;
    }
}
