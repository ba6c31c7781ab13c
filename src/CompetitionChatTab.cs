/*
 * Chat for the Kingdom room, tied to the current kingdom battle competition. On creation it adds a
 * top spacing and then a live or an end header, depending on competition status, before the chat
 * controls. Opened and status events update the live header or rebuild the controls with the right
 * header. Deletion of the tracked competition removes the chat, clears the room's stored messages
 * and shows the end header. Clean detaches these handlers after base cleanup.
 */
using UnityEngine;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;


public class CompetitionChatTab : BaseChatTab
{
    private DynamicControl _warningMessage;
    private VBorderSpacingControl _spacingoControl;
    private CompetitionChatHeader _chatHeader;
    private CompetitionChatEndHeader _chatEndHeader;
    private CompetitionOverChatControl _competitionOver;
    /// <summary>
    /// Captured in CreateControls and compared in DeletedHandler.
    /// </summary>
    private int _currentCompetitionId;

    public CompetitionChatTab() : base(ChatRoomType.Kingdom)
    {

    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Server.Alliance.AllianceRemoved -= AllianceOnAllianceRemoved;
        CoreBase.Server.Alliance.AllianceRemoveUser -= AllianceRemoveUserHandler;
        CoreBase.Game.CompetitionsManager.Opened -= EventOpenedHandler;
        CoreBase.Game.CompetitionsManager.UpdateStatus -= EventUpdateStatusHandler;
        CoreBase.Game.CompetitionsManager.Deleted -= DeletedHandler;
    }

    private void DeletedHandler(int v)
    {
        // Deletions of other competitions are ignored.
        if (v == _currentCompetitionId)
        {
            RemoveChatControls();
            CoreBase.Game.ChatManager.ClearRoom(ChatRoomType.Kingdom);
            _chatEndHeader = new CompetitionChatEndHeader();
            AddChild(_chatEndHeader);
            // The parent panel is updated so it lays out the changed children.
            ParentPanel.Update();
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _spacingoControl = AddTopSpacing();

        AddChild(_spacingoControl);

        CompetitionData data;
        // TryGetValue leaves data null for an unknown id, and then no header is added.
        CoreBase.Game.User.Competitions.TryGetValue(CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId, out data);
        _currentCompetitionId = CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId;

        if (data != null)
        {
            if (data.CompetitionStatus != CompetitionStatus.Over)
            {
                _chatHeader = new CompetitionChatHeader(data);
                AddChild(_chatHeader);
            }
            else
            {
                _chatEndHeader = new CompetitionChatEndHeader();
                AddChild(_chatEndHeader);
            }
        }

        CoreBase.Server.Alliance.AllianceRemoveUser += AllianceRemoveUserHandler;
        CoreBase.Server.Alliance.AllianceRemoved += AllianceOnAllianceRemoved;
        CoreBase.Game.CompetitionsManager.Opened += EventOpenedHandler;

        CoreBase.Game.CompetitionsManager.UpdateStatus += EventUpdateStatusHandler;
        CoreBase.Game.CompetitionsManager.Deleted += DeletedHandler;

        AddChatControls();
    }

    /// <summary>
    /// Virtual so subclasses can change the top spacing.
    /// </summary>
    protected virtual VBorderSpacingControl AddTopSpacing()
    {
        return new VBorderSpacingControl(10);
    }

    private void UpdateCompetition()
    {
        CompetitionData data;
        CoreBase.Game.User.Competitions.TryGetValue(CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId, out data);

        // With no data for the current id, nothing changes.
        if (data != null)
        {
            // A live header that exists is updated in place.
            if (data.CompetitionStatus != CompetitionStatus.Over && _chatHeader != null)
            {
                _chatHeader.UpdateCompetitionData(data);
                return;
            }

            // Otherwise the controls are rebuilt with a header: a live one when none exists yet,
            // and the end header in place of the live one when the competition ends.
            RemoveChatControls();
            if (data.CompetitionStatus != CompetitionStatus.Over)
            {
                _chatHeader = new CompetitionChatHeader(data);
                AddChild(_chatHeader);
            }
            else
            {
                _chatEndHeader = new CompetitionChatEndHeader();
                AddChild(_chatEndHeader);
            }

            AddChatControls();
            ParentPanel.Update();
        }
    }

    /// <summary>
    /// Status changes and openings both go through UpdateCompetition.
    /// </summary>
    private void EventUpdateStatusHandler(CompetitionData v)
    {
        UpdateCompetition();
    }

    private void EventOpenedHandler(CompetitionData v)
    {
        UpdateCompetition();
    }

    private void AllianceOnAllianceRemoved()
    {
        RemoveChatControls();
    }

    private void AllianceRemoveUserHandler()
    {
        // Get Information
        CoreBase.Game.AllianceManager.GetAllianceInfo(CoreBase.Game.User.Alliance.Id);
    }

    protected override void AddChatControls()
    {
        // Messages are loaded after the base creates the container they are written into.
        base.AddChatControls();

        CreateMessages();
    }

    protected override void RemoveChatControls()
    {
        // Each piece is removed only if present, so this can run when no header or over-control
        // was ever made.
        if (_spacingoControl != null)
        {
            RemoveChild(_spacingoControl);
            _spacingoControl.Clean();
        }

        if (_chatHeader != null)
        {
            RemoveChild(_chatHeader);
            _chatHeader.Clean();
        }

        if (_competitionOver != null)
        {
            RemoveChild(_competitionOver);
            _competitionOver.Clean();
        }

        if (_chatEndHeader != null)
        {
            RemoveChild(_chatEndHeader);
            _chatEndHeader.Clean();
        }

        _spacingoControl = null;
        base.RemoveChatControls();
    }

    protected override BaseMessage CreateMessage(Data.ChatData message)
    {
        BaseMessage item = IoCSetup.Resolve<BaseMessage>(message, _chatFieldControl, true);
        return item;
    }
}
