/*
 * Keeps the client's alliance state on User in step with server alliance events, and offers the
 * leave and disband actions the UI calls. The constructor hooks private handlers to
 * CoreBase.Server.Alliance. Each handler writes the incoming data into User (alliance, members,
 * help requests, market items, gifts, dignity) and then raises a matching public event so views
 * can refresh. Time-limited data such as dignity, help requests, help points, gifts and assaults'
 * kin is registered through AddTimer when stored and RemoveTimer when dropped. Rule events pass
 * straight through without touching User. The leave and disband methods open chains of confirm
 * dialogs whose Yes callbacks send the server request, play a sound and close panels.
 */
using System.Collections.Generic;

using Data;

using UnityEngine;
using static Language;

public class AllianceManager : BaseManager
{
    public const int MAX_LOYALTY_POINTS = 1000;
    public const int MAX_VALOR_POINTS = 1000;
    public const int MARKET_HISTORY_PER_PAGE = 70;

    /// <summary>
    /// Raised with Add, Update or Remove after the alliance, member list, role or valour points
    /// change, so listeners can tell joining and leaving from a plain refresh.
    /// </summary>
    public event ParameterHandler<UpdateTypes> AllianceChanged;
    public event ParameterHandler<List<int>> AllianceItemsChanged;
    public event ParameterHandler<AllianceMemberEventData> AllianceMemberChanged;
    public event ParameterHandler<UserData> AllianceMemberRemoved;
    public event EmptyHandler RequestsChanged;
    public event ParameterHandler<string> GerbSelected;
    public event ParameterHandler<AllianceData> EnemyAllianceInfo;
    public event EmptyHandler AllianceHelpRequestsChanged;
    public event EmptyHandler UserHelpRequestsChanged;
    public event EmptyHandler HelpPointsChanged;
    public event ParameterHandler<AllianceMarketHistoryEventData> AllianceMarketHistoryAdd;
    public event EmptyHandler AllianceGiftsList;
    public event ParameterHandler<int> AllianceGiftAdd;
    public event ParameterHandler<int> AllianceGiftRemove;
    public event EmptyHandler AllianceGiftsChanged;
    public event ParameterHandler<AllianceRuleData> AllianceRuleAdded;
    public event ParameterHandler<string> AllianceRuleRemoved;
    public event ParameterHandler<AllianceRulesData> AllianceRules;
    public event ParameterHandler<AllianceRuleData> AllianceRuleUpdated;
    public event EmptyHandler AllianceRulesChanged;

    /// <summary>
    /// Subscriptions are made once here and no handler is unsubscribed in this class, so an
    /// instance keeps reacting to server events for as long as the server object holds it.
    /// </summary>
    public AllianceManager()
        : base()
    {
        CoreBase.Server.Alliance.AllianceAdded += AllianceAddHandler;
        CoreBase.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;
        CoreBase.Server.Alliance.AllianceMemberList += AllianceMemberListHandler;
        CoreBase.Server.Alliance.AllianceMemberUpdate += AllianceMemberUpdateHandler;
        CoreBase.Server.Alliance.AllianceInfo += AllianceInfoHandler;
        CoreBase.Server.Alliance.AllianceUpdate += AllianceUpdateHandler;
        CoreBase.Server.Alliance.AllianceMemberRemoved += AllianceMemberRemovedHandler;
        CoreBase.Server.Alliance.AllianceAddMember += AllianceAddMemberHandler;
        CoreBase.Server.Alliance.Requests += RequestsHandler;
        CoreBase.Server.Alliance.ValourPointsChanged += ValourPointsChangedHandler;
        CoreBase.Server.Alliance.AllianceItemsUpdateChanged += AllianceItemsUpdateHandler;
        CoreBase.Server.Alliance.AllianceMarketHistoryCount += AllianceMarketHistoryCountHandler;
        CoreBase.Server.Alliance.CurrentUserHelpAdd += CurrentUserHelpAddHandler;
        CoreBase.Server.Alliance.CurrentUserHelpDel += CurrentUserHelpDelHandler;
        CoreBase.Server.Alliance.CurrentUserHelpUpdate += CurrentUserHelpUpdateHandler;
        CoreBase.Server.Alliance.AllianceHelpAdd += AllianceHelpAddHandler;
        CoreBase.Server.Alliance.AllianceHelpDel += AllianceHelpDelHandler;
        CoreBase.Server.Alliance.AllianceHelpUpd += AllianceHelpUpdHandler;
        CoreBase.Server.Alliance.AllianceHelpPointsUpd += AllianceHelpPointsUpdHandler;
        CoreBase.Server.Alliance.AllianceMarketHistoryAdd += AllianceMarketHistoryAddHandler;
        CoreBase.Server.Alliance.DignityAdd += DignityAddHandler;
        CoreBase.Server.Alliance.DignityRemove += DignityRemoveHandler;

        CoreBase.Server.Alliance.AllianceGiftsList += AllianceGiftsListHandler;
        CoreBase.Server.Alliance.AllianceGiftAdd += AllianceGiftAddHandler;
        CoreBase.Server.Alliance.AllianceGiftRemove += AllianceGiftRemoveHandler;

        CoreBase.Server.Alliance.AllianceRuleAdded += AllianceRuleAddedHandler;
        CoreBase.Server.Alliance.AllianceRuleRemoved += AllianceRuleRemovedHandler;
        CoreBase.Server.Alliance.AllianceRules += AllianceRulesHandler;
        CoreBase.Server.Alliance.AllianceRuleUpdated += AllianceRuleUpdatedHandler;
        CoreBase.Server.Alliance.AllianceRulesChanged += AllianceRulesChangedHandler;
    }

    /// <summary>
    /// Only one dignity is held at a time: an add while one is assigned is logged and ignored,
    /// leaving the first dignity and its timer in place.
    /// </summary>
    private void DignityAddHandler(DignityInfoData dignity)
    {
        if (User.AssignedDignity != null)
        {
            CoreBase.LogError(string.Format("Dignity id:{0} already assigned!", User.AssignedDignity.DignityId));
            return;
        }
        User.AssignedDignity = dignity;
        AddTimer(dignity);
    }

    /// <summary>
    /// Clears whatever dignity is assigned and stops the timer for the passed dignity; the passed
    /// id is not compared with the stored one.
    /// </summary>
    private void DignityRemoveHandler(DignityInfoData dignity)
    {
        if (User.AssignedDignity == null)
        {
            CoreBase.LogError(string.Format("There is no assigned dignity whith id:{0}!", dignity.DignityId));
            return;
        }
        RemoveTimer(dignity);
        User.AssignedDignity = null;
    }

    private void AllianceMarketHistoryAddHandler(AllianceMarketHistoryEventData v)
    {
        if (AllianceMarketHistoryAdd != null)
        {
            AllianceMarketHistoryAdd(v);
        }
    }

    /// <summary>
    /// Only stores the total count; no event is raised, so listeners pick it up the next time they
    /// read User.
    /// </summary>
    private void AllianceMarketHistoryCountHandler(int v)
    {
        User.AllianceMarketHistoryCount = v;
    }

    /// <summary>
    /// Merges a batch into User.AllianceMarketItems by id. Known ids are updated in place, so
    /// objects already held elsewhere see the change, and new ids are inserted. Every id in the
    /// batch goes to AllianceItemsChanged: for ids 5 and 9 where only 5 exists, 5 is updated, 9 is
    /// added and listeners get [5, 9].
    /// </summary>
    private void AllianceItemsUpdateHandler(ItemEventData data)
    {
        List<int> changedIds = new List<int>();
        foreach (ItemData item in data.List)
        {
            if (User.AllianceMarketItems.ContainsKey(item.Id))
            {
                User.AllianceMarketItems[item.Id].Update(item);
            }
            else
            {
                User.AllianceMarketItems[item.Id] = item;
            }
            changedIds.Add(item.Id);
        }
        if (AllianceItemsChanged != null)
        {
            AllianceItemsChanged(changedIds);
        }
    }

    /// <summary>
    /// Valour points have no event of their own, so listeners get a generic Update and re-read
    /// User.ValourPoints.
    /// </summary>
    private void ValourPointsChangedHandler(int v)
    {
        User.ValourPoints = v;
        FireAllianceChanged(UpdateTypes.Update);
    }

    /// <summary>
    /// Role and member count are copied onto User so later checks such as LeaveAlliance read them
    /// there instead of going through User.Alliance.
    /// </summary>
    private void AllianceAddHandler(AllianceData ally)
    {
        User.Alliance = ally;
        User.AllianceRole = ally.MemberRole;
        User.AllianceMembersCount = ally.MembersCount;
        FireAllianceChanged(UpdateTypes.Add);
    }

    /// <summary>
    /// All alliance-scoped state is reset to the no-alliance defaults before the Remove event, so
    /// its listeners already see Alliance null, role None and a count of zero.
    /// </summary>
    private void AllianceRemovedHandler()
    {
        User.Alliance = null;
        User.AllianceRole = Braredex.Vikings.Server.API.AllianceMemberRoleType.None;
        User.AllianceMembersCount = 0;
        User.AssaultCount = null;
        User.AllianceMarketItems.Clear();
        // Panels and the alliance city view depend on the alliance that is gone, so they are
        // closed and the view falls back to the city.
        if (PanelManager.Instance.IsAnyAllianceCityPanelVisible)
        {
            PanelManager.CloseAll();
        }
        if (ViewSwitcher.Instance.CurrentViewType == GUILocationType.AllianceCity)
        {
            ViewSwitcher.Instance.SetCurrentView(GUILocationType.City, true, false);
        }
        FireAllianceChanged(UpdateTypes.Remove);
        // Help request timers are cleared after the Remove event, and AllianceHelpRequestsChanged
        // is raised separately by ClearHelpRequests.
        ClearHelpRequests();
    }

    /// <summary>
    /// Replaces the whole member list and recounts from it, so after a full refresh the count
    /// always matches the list.
    /// </summary>
    private void AllianceMemberListHandler(AllianceMemberEventData data)
    {
        User.AllianceMembers = data;
        User.AllianceMembersCount = User.AllianceMembers.List.Count;
        FireAllianceChanged(UpdateTypes.Update);
    }

    /// <summary>
    /// Only the first entry of the payload is used, and the count is raised by one instead of being
    /// recounted from the list.
    /// </summary>
    private void AllianceAddMemberHandler(AllianceMemberEventData data)
    {
        if (data == null || data.List.Count == 0)
        {
            return;
        }
        User.AllianceMembers.AddAllianceMemberData(data.List[0]);
        User.AllianceMembersCount++;
        FireAllianceChanged(UpdateTypes.Add);
    }

    /// <summary>
    /// Removes the first member whose user id matches, then recounts from the list; an unknown id
    /// leaves the list as it was but still raises AllianceMemberRemoved.
    /// </summary>
    private void AllianceMemberRemovedHandler(UserData user)
    {
        for (int i = 0; i < User.AllianceMembers.List.Count; i++)
        {
            if (User.AllianceMembers.List[i].User.Id == user.Id)
            {
                User.AllianceMembers.RemoveAllianceMemberData(User.AllianceMembers.List[i]);
                break;
            }
        }
        User.AllianceMembersCount = User.AllianceMembers.List.Count;
        if (AllianceMemberRemoved != null)
        {
            AllianceMemberRemoved(user);
        }
    }

    /// <summary>
    /// Applies the first payload entry to the member with the same user id. When that member is the
    /// current user, User.AllianceRole is refreshed too, so role checks see a promotion or demotion
    /// at once. Both events fire even when no member matched.
    /// </summary>
    private void AllianceMemberUpdateHandler(AllianceMemberEventData data)
    {
        if (data == null || data.List.Count == 0)
        {
            return;
        }
        foreach (AllianceMemberData member in User.AllianceMembers.List)
        {
            if (member.User.Id == data.List[0].User.Id)
            {
                if (User.Id == data.List[0].User.Id)
                {
                    User.AllianceRole = data.List[0].Role;
                }
                member.Update(data.List[0]);
                break;
            }
        }
        if (AllianceMemberChanged != null)
        {
            AllianceMemberChanged(data);
        }
        FireAllianceChanged(UpdateTypes.Update);
    }

    /// <summary>
    /// Info about the user's own alliance is dropped here; other alliances, or any alliance when
    /// the user has none, go out through EnemyAllianceInfo.
    /// </summary>
    private void AllianceInfoHandler(AllianceData ally)
    {
        if (User.Alliance == null || User.Alliance.Id != ally.Id)
        {
            if (EnemyAllianceInfo != null)
            {
                EnemyAllianceInfo(ally);
            }
        }
    }

    /// <summary>
    /// Ignored without an alliance, since there is no object to merge into; after the merge the
    /// role is read back from the merged alliance.
    /// </summary>
    private void AllianceUpdateHandler(AllianceData ally)
    {
        if (User.Alliance == null)
        {
            return;
        }
        User.Alliance.Update(ally);
        User.AllianceRole = User.Alliance.MemberRole;
        FireAllianceChanged(UpdateTypes.Update);
    }

    /// <summary>
    /// The update type is not used; the request data replaces User.Requests as a whole.
    /// </summary>
    private void RequestsHandler(UpdateTypes type, AllianceShortRequestEventData data)
    {
        User.Requests = data;
        if (RequestsChanged != null)
        {
            RequestsChanged();
        }
    }

    private void FireAllianceChanged(UpdateTypes type)
    {
        if (AllianceChanged != null)
        {
            AllianceChanged(type);
        }
    }

    /// <summary>
    /// Each incoming request first drops a stored request with the same RequestId, so a resent
    /// request replaces the old one instead of doubling it. Stored [1, 2] plus incoming [2, 3]
    /// gives [1] then [1, 2] then [1, 2, 3], with the new 2 at the end.
    /// </summary>
    private void CurrentUserHelpAddHandler(AllianceHelpRequestEventData v)
    {
        foreach (AllianceHelpRequestData item in v.List)
        {
            CheckIfExist(item);
            User.UserHelpRequests.Add(item);
        }
        if (UserHelpRequestsChanged != null)
        {
            UserHelpRequestsChanged();
        }
    }

    /// <summary>
    /// Removes at most one match and returns at once, which also keeps the foreach from going on
    /// over the list it just changed.
    /// </summary>
    private void CheckIfExist(AllianceHelpRequestData req)
    {
        foreach (AllianceHelpRequestData item in User.UserHelpRequests)
        {
            if (req.RequestId == item.RequestId)
            {
                User.UserHelpRequests.Remove(item);
                return;
            }
        }
    }

    /// <summary>
    /// Only a known RequestId is updated in place; an unknown id is ignored and no event fires.
    /// </summary>
    private void CurrentUserHelpUpdateHandler(AllianceHelpRequestData v)
    {
        AllianceHelpRequestData data = User.UserHelpRequests.Find(data2 => data2.RequestId == v.RequestId);
        if (data == null)
        {
            return;
        }
        data.Update(v);
        if (UserHelpRequestsChanged != null)
        {
            UserHelpRequestsChanged();
        }
    }

    private void CurrentUserHelpDelHandler(AllianceHelpRequestData v)
    {
        AllianceHelpRequestData data = User.UserHelpRequests.Find(data2 => data2.RequestId == v.RequestId);
        if (data == null)
        {
            return;
        }
        User.UserHelpRequests.Remove(data);
        if (UserHelpRequestsChanged != null)
        {
            UserHelpRequestsChanged();
        }
    }

    /// <summary>
    /// Alliance-wide requests are appended without the duplicate check used for the user's own
    /// requests, and each gets a timer.
    /// </summary>
    private void AllianceHelpAddHandler(AllianceHelpRequestEventData v)
    {
        foreach (AllianceHelpRequestData req in v.List)
        {
            User.AllianceHelpRequests.Add(req);
            AddTimer(req);
        }
        if (AllianceHelpRequestsChanged != null)
        {
            AllianceHelpRequestsChanged();
        }
    }

    /// <summary>
    /// Each match has its timer stopped before it leaves the list; isNeedEvent keeps the event from
    /// firing when no id matched.
    /// </summary>
    private void AllianceHelpDelHandler(AllianceHelpRequestEventData v)
    {
        bool isNeedEvent = false;
        foreach (AllianceHelpRequestData req in v.List)
        {
            AllianceHelpRequestData data = User.AllianceHelpRequests.Find(data2 => data2.RequestId == req.RequestId);
            if (data != null)
            {
                RemoveTimer(data);
                User.AllianceHelpRequests.Remove(data);
                isNeedEvent = true;
            }
        }
        if (isNeedEvent && AllianceHelpRequestsChanged != null)
        {
            AllianceHelpRequestsChanged();
        }
    }

    /// <summary>
    /// The timer is removed before helper points are updated and is added back afterwards.
    /// </summary>
    private void AllianceHelpUpdHandler(AllianceHelpRequestEventData v)
    {
        bool isNeedEvent = false;
        foreach (AllianceHelpRequestData req in v.List)
        {
            AllianceHelpRequestData data = User.AllianceHelpRequests.Find(data2 => data2.RequestId == req.RequestId);
            if (data != null)
            {
                RemoveTimer(data);
                // Only the helper count is taken from the incoming request; the other fields of
                // the stored request stay as they were.
                data.UpdateHelpPoints(req.HelpersCount);
                AddTimer(data);
                isNeedEvent = true;
            }
        }
        if (isNeedEvent && AllianceHelpRequestsChanged != null)
        {
            AllianceHelpRequestsChanged();
        }
    }

    /// <summary>
    /// The previous help points object's timer is stopped before it is replaced, so only the newest
    /// data keeps a timer; on the first call there is nothing to stop.
    /// </summary>
    private void AllianceHelpPointsUpdHandler(AllianceHelpPointsData v)
    {
        if (User.HelpPointsData != null)
        {
            RemoveTimer(User.HelpPointsData);
        }
        User.HelpPointsData = v;
        AddTimer(User.HelpPointsData);
        if (HelpPointsChanged != null)
        {
            HelpPointsChanged();
        }
    }

    /// <summary>
    /// Stops every request's timer before clearing the list, and raises the change event even when
    /// the list was already empty.
    /// </summary>
    private void ClearHelpRequests()
    {

        foreach (AllianceHelpRequestData req in User.AllianceHelpRequests)
        {
            RemoveTimer(req);
        }
        User.AllianceHelpRequests.Clear();
        if (AllianceHelpRequestsChanged != null)
        {
            AllianceHelpRequestsChanged();
        }
    }

	/// <summary>
	/// The rule handlers only forward server data to their public events; no rule state is kept on
	/// User.
	/// </summary>
	private void AllianceRuleAddedHandler(AllianceRuleData data)
	{
		if (AllianceRuleAdded != null) {
			AllianceRuleAdded (data);
		}
	}

	private void AllianceRuleRemovedHandler(string ruleId)
	{
		if (AllianceRuleRemoved != null) {
			AllianceRuleRemoved (ruleId);
		}
	}

	private void AllianceRulesHandler(AllianceRulesData data)
	{
		if (AllianceRules != null) {
			AllianceRules (data);
		}
	}

	private void AllianceRuleUpdatedHandler(AllianceRuleData data)
	{
		if (AllianceRuleUpdated != null) {
			AllianceRuleUpdated (data);
		}
	}

	private void AllianceRulesChangedHandler(){
		if (AllianceRulesChanged != null) {
			AllianceRulesChanged ();
		}
	}

	/// <summary>
	/// Only sends the request; the reply arrives through AllianceInfoHandler, which forwards it
	/// only when it is about an alliance other than the user's own.
	/// </summary>
	public void GetAllianceInfo(int allianceId)
    {
        CoreBase.Server.Alliance.GetAllianceInfo(allianceId);
    }

    /// <summary>
    /// Raises GerbSelected locally; nothing is sent to the server or stored.
    /// </summary>
    public void SelectGerb(string gerb)
    {
        if (GerbSelected != null)
        {
            GerbSelected(gerb);
        }
    }

    /// <summary>
    /// Without an alliance nothing happens. A leader goes down the disband or hand-over path and
    /// anyone else down the plain leave path. isAlliancePanel tells the dialogs whether they came
    /// from the alliance panel, which decides how panels are closed afterwards.
    /// </summary>
    public void LeaveAlliance(bool isAlliancePanel = true)
    {
        if (Game.User.AllianceRole == Braredex.Vikings.Server.API.AllianceMemberRoleType.None)
        {
            return;
        }
        if (Game.User.AllianceRole == Braredex.Vikings.Server.API.AllianceMemberRoleType.Leader)
        {
            LeaveAllianceAsLeader(isAlliancePanel);
        }
        else
        {
            LeaveAllianceAsMember(isAlliancePanel);
        }
    }

    /// <summary>
    /// Works like LeaveAlliance with isAlliancePanel false, except that a sole leader gets a single
    /// disband confirmation instead of two. A member leaves at once, with no dialog.
    /// </summary>
    public void LeaveAllianceWithoutDialog()
    {
        if (Game.User.AllianceRole == Braredex.Vikings.Server.API.AllianceMemberRoleType.None)
        {
            return;
        }
        if (Game.User.AllianceRole == Braredex.Vikings.Server.API.AllianceMemberRoleType.Leader)
        {
            if (Game.User.AllianceMembersCount <= 1)
            {
                PanelManager.OpenAlertDialog(Message.Attention, Message.YouSureYouWantToDisbandClanAllResourcesExpendedOnItsCreationWillBeLost,
                () =>
                {
                    PanelManager.Back();
                    // Back closes this one dialog before the delete request is sent with a message
                    // formatted from the alliance name.
                    CoreBase.Server.Alliance.DeleteAlliance(string.Format(Types_Of_System_Messages.Message[4].ToString(), Game.User.Alliance.Name));
                }
                , Common.Yes,
                () => { PanelManager.Back(); },
                Common.Noo, false);
            }
            else
            {
                //  You can't quit clan...
                PanelManager.OpenAlertDialog(Message.Attention, Message.YouCantQuitClanCauseYouAreItsLeaderToBeAbleToLeaveClanYouMustFirstDelegatePowerAnotherClanParticipantChooseNewClanLeader,
                () =>
                {
                    PanelManager.Back();
                    // Always opens the leader change panel with false, where LeaveAllianceAsLeader
                    // passes the negation of isAlliancePanel.
                    PanelManager.OpenChangeLeaderPanel(false);
                }
                , Common.Yes,
                () => { PanelManager.Back(); },
                Common.Noo, false);
            }
        }
        else
        {
            LeaveAllianceAsMember(false);
        }
    }

    private void LeaveAllianceAsLeader(bool isAlliancePanel)
    {
        // A leader alone, with a count of 1 or less, may disband; with other members present the
        // leader is told to hand over leadership first.
        if (Game.User.AllianceMembersCount <= 1)
        {
            RemoveAllianceFirstStep(isAlliancePanel);
        }
        else
        {
            //  You can't quit clan...
            PanelManager.OpenAlertDialog(Message.Attention, Message.YouCantQuitClanCauseYouAreItsLeaderToBeAbleToLeaveClanYouMustFirstDelegatePowerAnotherClanParticipantChooseNewClanLeader,
            () =>
            {
                PanelManager.Back();
                PanelManager.OpenChangeLeaderPanel(!isAlliancePanel);
            }
            , Common.Yes,
            () => { PanelManager.Back(); },
            Common.Noo, false);
        }
    }

    /// <summary>
    /// From the alliance panel the user confirms first and every panel closes on Yes; otherwise the
    /// leave request and sound go out at once.
    /// </summary>
    private void LeaveAllianceAsMember(bool isAlliancePanel)
    {
        if (isAlliancePanel)
        {
            //  Are you sure you want to quit clan
            PanelManager.OpenAlertDialog(Message.Attention, Message.YouSureYouWantToQuitClan,
            () =>
            {
                CoreBase.Server.Alliance.LeaveAlliance();
                SoundManager.Instance.PlaySoundByName("get_out_the_alliance", string.Empty);
                PanelManager.CloseAll();
            }
            , Common.Yes,
            () => { PanelManager.Back(); },
            Common.Noo, false);
        }
        else
        {
            CoreBase.Server.Alliance.LeaveAlliance();
            SoundManager.Instance.PlaySoundByName("get_out_the_alliance", string.Empty);
        }
    }

    /// <summary>
    /// First of two confirmations before a disband. Its Yes does not close it, so
    /// RemoveAllianceSecondStep opens the second dialog on top of this one.
    /// </summary>
    private void RemoveAllianceFirstStep(bool isAlliancePanel)
    {
        //  Are you sure you want to disband alliance?
        //  All resources expended on its creation will be lost!
        PanelManager.OpenAlertDialog(Message.Attention, Message.YouSureYouWantToDisbandClanAllResourcesExpendedOnItsCreationWillBeLost,
        () =>
        {
            RemoveAllianceSecondStep(isAlliancePanel);
        }
        , Common.Yes,
        () => { PanelManager.Back(); },
        Common.Noo, false);
    }

    /// <summary>
    /// On Yes from the alliance panel every panel closes; from elsewhere two Back calls pop both
    /// stacked dialogs. No also pops both, returning to where the first dialog was opened.
    /// </summary>
    private void RemoveAllianceSecondStep(bool isAlliancePanel)
    {
        //  Are you sure you want to disband clan
        PanelManager.OpenAlertDialog(Message.Attention, Message.YouSureYouWantToDisbandClan,
        () =>
        {
            CoreBase.Server.Alliance.DeleteAlliance(string.Format(Types_Of_System_Messages.Message[4].ToString(), Game.User.Alliance.Name));
            SoundManager.Instance.PlaySoundByName("alliance_dissolved", string.Empty);
            if (isAlliancePanel)
            {
                PanelManager.CloseAll();
            }
            else
            {
                PanelManager.Back();
                PanelManager.Back();
            }
        }
        , Common.Yes,
        () => { PanelManager.Back(); PanelManager.Back(); },
        Common.Noo, false);
    }

    /// <summary>
    /// Adds or overwrites each gift by id and starts its timer, then raises the list event and the
    /// general change event.
    /// </summary>
    private void AllianceGiftsListHandler(AllianceGiftEventData data)
    {
        foreach (AllianceGiftData gift in data.Gifts)
        {
            AddTimer(gift);
            Game.User.AllianceGifts[gift.Id] = gift;
        }
        if (AllianceGiftsList != null)
        {
            AllianceGiftsList();
        }
        if (AllianceGiftsChanged != null)
        {
            AllianceGiftsChanged();
        }
    }

    /// <summary>
    /// A gift id that is already present is only logged, so its timer is never started a second
    /// time.
    /// </summary>
    private void AllianceGiftAddHandler(AllianceGiftData gift)
    {
        if (!Game.User.AllianceGifts.ContainsKey(gift.Id))
        {
            AddTimer(gift);
            Game.User.AllianceGifts[gift.Id] = gift;
            if (AllianceGiftAdd != null)
            {
                AllianceGiftAdd(gift.Id);
            }
            if (AllianceGiftsChanged != null)
            {
                AllianceGiftsChanged();
            }
        }
        else
        {
            CoreBase.LogWarning("GIFT IS ALREADY EXISTS " + gift.Id);
        }
    }

    /// <summary>
    /// For a known id, stops the stored gift's timer, raises AllianceGiftRemove with the id and
    /// then AllianceGiftsChanged; an unknown id is only logged.
    /// </summary>
    private void AllianceGiftRemoveHandler(int giftId)
    {
        if (Game.User.AllianceGifts.ContainsKey(giftId))
        {
            RemoveTimer(Game.User.AllianceGifts[giftId]);
            if (AllianceGiftRemove != null)
            {
                AllianceGiftRemove(giftId);
            }
            if (AllianceGiftsChanged != null)
            {
                AllianceGiftsChanged();
            }
        }
        else
        {
            CoreBase.LogWarning("CAN'T FIND GIFT " + giftId);
        }
    }

}
