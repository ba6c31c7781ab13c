/*
 * Builds a panel of another player's statistics as four captioned blocks inside a scroll. When the
 * shown player is not the current user, it also adds a row with an invite-to-alliance button and a
 * contact/blacklist block. EnemyPlayerStatsControl reads the UserStatistic stored under the "user"
 * data key and turns each StatisticType group in _stats into EnemyStatisticItem rows with
 * alternating shading. Server alliance and blacklist events feed UpdatePrivateButton, which
 * rechecks CanInviteIntoAlliance, and the collected SendByUser requests stop a second invite to
 * the same player. StatsContactBlock keeps bindable texts and flags that are refreshed on
 * blacklist and contact changes, and both controls remove their event handlers in Clean.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Braredex.Vikings.Server.API;
using Data;

/// <summary>
/// The virtual Add* and spacing methods are hooks that subclasses can override, while
/// CreateControls fixes the order in which they are called.
/// </summary>
public class EnemyPlayerStatsControl : DynamicControl
{
    /// <summary>
    /// Created only when the shown player is not the current user, so it stays null on one's own
    /// profile; UpdatePrivateButton checks for this.
    /// </summary>
    protected CommonButton _inviteButton;
    protected HorizontalButtonsContainer _buttonContainer;
    protected StatsContactBlock _statsContactBlock;
    protected Scroll _scroll;
    /// <summary>
    /// Holds SendByUser alliance requests collected by RequestsInfoHandler and read by
    /// IsAlreadyInvited. It is allocated only in the non-self branch of CreateControls.
    /// </summary>
    private List<AllianceRequestData> sendedRequests;
    /// <summary>
    /// Reused for all four blocks. Each block resolves a fresh caption, stores it here, and then
    /// AddCaptionBlock adds whatever this field holds, so the assignment must come before that
    /// call.
    /// </summary>
    protected EnemyStatisticCaptionBlock captionBlock;
    /// <summary>
    /// Four groups, one per block, read by index 0–3 in AddStats0 through AddStats3. The order
    /// inside a group is the order of the rows on screen.
    /// </summary>
    protected static readonly List<List<StatisticType>> _stats = new List<List<StatisticType>>()
            {
                new List<StatisticType>
                {
                    // EnemyStatisticItem formats LastVisit as a duration after adding
                    // realtimeSinceStartup, not as a rounded number.
                    StatisticType.LastVisit,
                    StatisticType.Power,
                },
                new List<StatisticType>
                {
                    StatisticType.QuestsFinishedCount,
                    StatisticType.SyndicateQuestsFinishedCount,
                    StatisticType.WildernessBattleCount
                },
                new List<StatisticType>
                {
                    StatisticType.HighestPower,
                    StatisticType.ArmyPower,
                    StatisticType.ArmySizeTotal,
                    StatisticType.KilledByCaveCount,
                },
                new List<StatisticType>
                {
                    StatisticType.BuildingCount,
                    StatisticType.BuildingLvlSum,
                    StatisticType.ResearchPointsSpent,
                    StatisticType.GoldInVault,
                    StatisticType.FoodInVault
                }
            };

    public EnemyPlayerStatsControl()
        : base("EnemyPlayerPanel/StatisticBackground")
    {
        // Both flags are set so the panel stretches in width and height inside its parent layout.
        IsFlexibleWidth = IsFlexibleHeight = true;
    }

    /// <summary>
    /// Layout order: header, then the scroll holding the main block, then four blocks of caption,
    /// spacing, rows and spacing, then either bottom spacing (own profile) or the invite/contact
    /// row.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        AddTopControls();

        AddChild(_scroll = new Scroll());

        var statsMainControl = IoCSetup.Resolve<StatsMainBlock>();
        // Added to the scroll before any caption, so it comes first among the scrolled children.
        _scroll.AddChild(statsMainControl);

        AddStatsBackgorund();

        ///1 блок
        captionBlock = IoCSetup.Resolve<EnemyStatisticCaptionBlock>();
        captionBlock.CaptionText = Language.Information_AboutOtherPlayers_Dialog.MainBlockStats;

        AddCaptionBlock();

        AddBetweenBlocksSpacing();

        // Many methods read the "user" key again, so this data must be present before
        // CreateControls runs.
        var user = GetData<UserStatistic>("user");
        // The extra "was in game" row appears only for other players. AddStats0 then starts its
        // row counter at 1 so that the shading continues after that row.
        if (user.User.Id != CoreBase.Game.User.Id)
            AddWasInGameStat(user);

        // For another player the rows run: was-in-game dark, LastVisit light (count 1), Power dark
        // (count 2). On one's own profile they run LastVisit dark (0), then Power light (1).
        AddStats0(user);

        AddBetweenBlocksSpacing();


        /// 2 блок
        captionBlock = IoCSetup.Resolve<EnemyStatisticCaptionBlock>();
        captionBlock.CaptionText = Language.Information_AboutOtherPlayers_Dialog.BattleBlockStats;

        AddCaptionBlock();

        AddBetweenBlocksSpacing();

        AddStats1();

        AddBetweenBlocksSpacing();


        ///3 блок
        captionBlock = IoCSetup.Resolve<EnemyStatisticCaptionBlock>();
        captionBlock.CaptionText = Language.Information_AboutOtherPlayers_Dialog.ArmyBlockStats;

        AddCaptionBlock();

        AddBetweenBlocksSpacing();

        AddStats2();

        AddBetweenBlocksSpacing();

        ///4 блок
        captionBlock = IoCSetup.Resolve<EnemyStatisticCaptionBlock>();
        captionBlock.CaptionText = Language.Stronghold_Dialog.Resources;

        AddCaptionBlock();

        AddBetweenBlocksSpacing();

        AddStats3();

        UserData userData = GetData<UserStatistic>("user").User;

        // On one's own profile there is no invite button, no contact block and no server
        // subscriptions, so _inviteButton and sendedRequests stay null.
        if (userData.Id == CoreBase.Game.User.Id)
        {
            AddBottomSpacing();
            return;
        }

        // Subscribed only for other players; Clean removes it.
        CoreBase.Server.BlackList.BlacklistUpdateEvent += BlacklistUpdateEvent;

        //5 block
        _statsContactBlock = IoCSetup.Resolve<StatsContactBlock>();

        _buttonContainer = IoCSetup.Resolve<HorizontalButtonsContainer>();
        _inviteButton = new CommonButton("EnemyPlayerPanel/ButtonRed", Language.Common.InviteToClan, true);
        // Clicking asks for confirmation first; the invite is sent only from the dialog's Yes
        // action.
        _inviteButton.Clicked += AskInviteUser;
        _buttonContainer.AddChild(_inviteButton);
        AddButtonsSpacing(_buttonContainer);
        // Replaces the default spacing of 50 with 10. ApplySpacing calls Update so the preferred
        // size is recomputed.
        _statsContactBlock.ApplySpacing(10);
        _buttonContainer.AddChild(_statsContactBlock);

        sendedRequests = new List<AllianceRequestData>();

        // Only leaders and standard members ask for the request list. Its reply reaches
        // RequestsInfoHandler, which then updates the button. Other roles update at once, and the
        // role check in CanInviteIntoAlliance hides the button for them.
        if (CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.Leader ||
            CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.Standard)
        {
            CoreBase.Server.Alliance.RequestsInfo += RequestsInfoHandler;
            CoreBase.Server.Alliance.RequestsByRemove += RequestByRemoveHandler;
            CoreBase.Server.Alliance.AllianceMemberRemoved += AllianceMemberRemovedHanlder;
            CoreBase.Server.Alliance.AllianceAddMember += AllianceAddMemberHandler;

            CoreBase.Server.Alliance.GetAllianceRequests();
        }
        else
        {
            UpdatePrivateButton();
        }

        // Added to this control after the scroll, so the row sits below the scrolled content
        // rather than inside it.
        AddChild(_buttonContainer);
    }

    protected virtual void AddButtonsSpacing(HorizontalButtonsContainer buttonContainer)
    {
        // Fixed gap between the invite button and the contact block.
        buttonContainer.AddChild(new SpacingControl(15, 10));
    }

    /// <summary>
    /// Empty by default. It is called after the main block is added and before the first caption.
    /// </summary>
    protected virtual void AddStatsBackgorund()
    {
    }

    protected virtual void AddCaptionBlock()
    {
        _scroll.AddChild(captionBlock);
    }

    protected virtual void AddStats0(UserStatistic userStat)
    {
        var stats = _stats[0];
        // Starting count 1 for other players keeps the shading alternating after the extra row
        // added by AddWasInGameStat.
        AddStats(stats, userStat.User.Id != CoreBase.Game.User.Id ? 1 : 0);
    }

    protected virtual void AddWasInGameStat(UserStatistic userStat)
    {
        // LastVisit is passed in seconds with a space separator. This row is always dark.
        AddSingleStat(Language.Information_AboutOtherPlayers_Dialog.WasInGame, Helper.SecondsToString(userStat.LastVisit, " "), false);
    }

    protected virtual void AddStats1()
    {
        var stats = _stats[1];
        AddStats(stats);
    }

    protected virtual void AddStats2()
    {
        var stats = _stats[2];
        AddStats(stats);
    }

    protected virtual void AddStats3()
    {
        var stats = _stats[3];
        AddStats(stats);
    }

    protected virtual void AddBetweenBlocksSpacing()
    {
        // Goes into the scroll, whereas AddBottomSpacing adds to the panel itself.
        _scroll.AddChild(new VBorderSpacingControl(6));
    }

    protected virtual void AddBottomSpacing()
    {
        AddChild(new VBorderSpacingControl(10));
    }

    /// <summary>
    /// A one-unit spacer and the header are added before the scroll, so they stay fixed above it.
    /// </summary>
    protected virtual void AddTopControls()
    {
        AddChild(new VBorderSpacingControl(1));
        AddChild(new EnemyStatisticHeaderBlock());
    }

    /// <summary>
    /// Receives the new visibility whenever UpdatePrivateButton, the blacklist handler or
    /// InviteUser changes the button. The default does nothing.
    /// </summary>
    protected virtual void InviteButtonVisibilityChanged(bool isVisible) { }

    /// <summary>
    /// Appends every SendByUser entry in the event's list to sendedRequests, with no check for
    /// entries already held, and then rechecks the button.
    /// </summary>
    private void RequestsInfoHandler(AllianceRequestEventData allianceRequestData)
    {
        for (int i = 0; i < allianceRequestData.List.Count; i++)
        {
            AllianceRequestData requestData = allianceRequestData.List[i];

            if (requestData.Type == MessageType.SendByUser)
            {
                sendedRequests.Add(requestData);
            }
        }

        UpdatePrivateButton();
    }

    /// <summary>
    /// Removes the first stored request whose Key equals the key of the event's first entry. Only
    /// List[0] is read.
    /// </summary>
    private void RequestByRemoveHandler(AllianceRequestEventData allianceRequestData)
    {
        foreach (AllianceRequestData sendededRequest in sendedRequests)
        {
            if (sendededRequest.Key == allianceRequestData.List[0].Key)
            {
                // The break right after Remove ends the foreach before the enumerator moves on,
                // which would otherwise throw because the list was changed during enumeration.
                sendedRequests.Remove(sendededRequest);
                break;
            }
        }

        UpdatePrivateButton();
    }

    /// <summary>
    /// Reacts only when the first added member is the shown player, and runs the button refresh one
    /// frame later through Helper.Wait1Frame.
    /// </summary>
    private void AllianceAddMemberHandler(AllianceMemberEventData data)
    {
        UserData userData = GetData<UserStatistic>("user").User;

        if (data.List[0].User.Id == userData.Id)
        {
            Helper.Wait1Frame(() =>
            {
                UpdatePrivateButton();
            });
        }
    }

    /// <summary>
    /// Same one-frame deferred refresh, but triggered when the shown player is removed from an
    /// alliance.
    /// </summary>
    private void AllianceMemberRemovedHanlder(UserData data)
    {
        UserData userData = GetData<UserStatistic>("user").User;

        if (data.Id == userData.Id)
        {
            Helper.Wait1Frame(() =>
            {
                UpdatePrivateButton();
            });
        }
    }

    /// <summary>
    /// There are three outcomes. With no button (own profile) it only reports hidden. If the player
    /// cannot be invited, the button is hidden. Otherwise it is shown, and enabled only when the
    /// player's Location.KingdomId equals the current city's KingdomId.
    /// </summary>
    private void UpdatePrivateButton()
    {
        CoreBase.Log("Invite Button update");

        if (_inviteButton == null)
        {
            InviteButtonVisibilityChanged(false);
            return;
        }

        if (!CanInviteIntoAlliance)
        {
            _inviteButton.Visible = false;
            InviteButtonVisibilityChanged(false);
            return;
        }

        _inviteButton.Visible = true;
        InviteButtonVisibilityChanged(true);

        var data = GetData<UserStatistic>("user");
        var user = data.User;

        _inviteButton.Enabled = user.Location.KingdomId == CoreBase.Game.User.CurrentCity.KingdomId;
    }

    /// <summary>
    /// count is the shading index of the first row, and odd indexes get a light background. With
    /// parent null, rows go into the scroll.
    /// </summary>
    protected void AddStats(List<StatisticType> statsList, int count = 0, DynamicControl parent = null)
    {
        var userStat = GetData<UserStatistic>("user");
        UserData user = userStat.User;

        for (int i = 0; i < statsList.Count; i++)
        {
            var statType = statsList[i];

            var val = userStat.Statistics[statType];
            // A zero Power statistic is replaced by the user's PowerTotal, so Power never displays
            // 0 when PowerTotal is set.
            if (statType == StatisticType.Power && val == 0)
                val = user.PowerTotal;

            var el = IoCSetup.Resolve<EnemyStatisticItem>(statType, val);
            // setting an alternating background for statistic rows
            el.IsLightLine = count % 2 > 0;

            if (parent == null)
                _scroll.AddChild(el);
            else parent.AddChild(el);

            // Incremented per row, so within one call the rows alternate, e.g. count 0,1,2 gives
            // dark, light, dark.
            count++;
        }
    }

    /// <summary>
    /// Adds one row with preformatted text; the caller picks the shading explicitly instead of
    /// using a counter.
    /// </summary>
    protected void AddSingleStat(string text, string value, bool isLightLine, DynamicControl parent = null)
    {
        var el = IoCSetup.Resolve<EnemyStatisticItem>(text, value);
        el.IsLightLine = isLightLine;

        if (parent == null)
            _scroll.AddChild(el);
        else parent.AddChild(el);
    }

    /// <summary>
    /// An Add update hides the button at once, without checking which user was blacklisted. A
    /// Remove update reruns the full check, and other update types are ignored.
    /// </summary>
    private void BlacklistUpdateEvent(UpdateTypes type, BlacklistUserEventData data)
    {
        if (type == UpdateTypes.Add)
        {
            _inviteButton.Visible = false;
            InviteButtonVisibilityChanged(false);
            return;
        }

        if (type == UpdateTypes.Remove)
            UpdatePrivateButton();
    }

    /// <summary>
    /// Removing a handler that was never added is a no-op for C# events, so every subscription can
    /// be removed unconditionally, whatever the profile or role.
    /// </summary>
    public override void Clean()
    {
        if (_inviteButton != null)
        {
            _inviteButton.Clicked -= AskInviteUser;
        }

        CoreBase.Server.Alliance.RequestsInfo -= RequestsInfoHandler;
        CoreBase.Server.Alliance.RequestsByRemove -= RequestByRemoveHandler;
        CoreBase.Server.Alliance.AllianceMemberRemoved -= AllianceMemberRemovedHanlder;
        CoreBase.Server.Alliance.AllianceAddMember -= AllianceAddMemberHandler;
        CoreBase.Server.BlackList.BlacklistUpdateEvent -= BlacklistUpdateEvent;

        base.Clean();
    }

    private void AskInviteUser()
    {
        // Confirmation dialog: Yes runs InviteUser, No runs PanelManager.Back.
        PanelManager.OpenAlertDialog(Language.Message.Attention,
                                     string.Format(Language.Message.YouSureYouWantToOfferPlayerToJoinYourClan,
                                                    DataHelper.GetUserName(
                                                                            GetData<UserStatistic>(
                                                                                                    "user").User)),
                                     InviteUser,
                                     Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
    }

    /// <summary>
    /// While the user is in an alliance it sends a request whose text comes from a localized
    /// template filled with "&lt;id" + alliance id + "&gt;!". It then requests the list again so
    /// RequestsInfoHandler records the new request.
    /// </summary>
    private void InviteUser()
    {
        if (CoreBase.Game.User.Alliance != null)
        {
            CoreBase.Server.Alliance.SendRequestToUser(GetData<UserStatistic>("user").User.Id,
                                                        string.Format(
                                                            (string)Language.Types_Of_System_Messages.Message[8], "<id" + CoreBase.Game.User.Alliance.Id + ">!"));
            CoreBase.Server.Alliance.GetAllianceRequests();
        }

        // The button is hidden whether or not a request was sent, and Back then closes the dialog.
        _inviteButton.Visible = false;
        InviteButtonVisibilityChanged(false);

        PanelManager.Back();
    }

    /// <summary>
    /// Ordered checks in which any failure returns false. Example: same kingdom, neither city
    /// phantom, not invited, not blacklisted, not already a member, and the target has no alliance,
    /// so -1 differs from the own alliance id and the result is true.
    /// </summary>
    public bool CanInviteIntoAlliance
    {
        get
        {
            User user = CoreBase.Game.User;
            var statUser = GetData<UserStatistic>("user");

            // not found user
            if (statUser == null) return false;

            UserData anotherUser = statUser.User;

            // no alliance
            if (user.Alliance == null)
                return false;

            if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
                return false;

            // user have no right
            if (user.AllianceRole != AllianceMemberRoleType.Leader && user.AllianceRole != AllianceMemberRoleType.Standard)
                return false;

            // Here the kingdom is compared against Location.Point.Z, while UpdatePrivateButton
            // compares Location.KingdomId to enable the button.
            if (CoreBase.Game.User.CurrentCity.KingdomId != anotherUser.Location.Point.Z)
                return false;

            // another city is phantom, but mine city is not
            if ((CoreBase.Game.User.CurrentCity.CityPhantom != null &&
                 anotherUser.CityPhantom == null) ||
                (CoreBase.Game.User.CurrentCity.CityPhantom == null &&
                 anotherUser.CityPhantom != null))
                return false;

            // Relies on sendedRequests, which has been filled only once the RequestsInfo reply has
            // arrived.
            if (IsAlreadyInvited(anotherUser))
                return false;

            if (user.BlacklistUsers.ContainsKey(anotherUser.Id))
                return false;

            if (user.AllianceMembers.List.Any(t => t.User.Id == anotherUser.Id))
                return false;

            // -1 stands for "no alliance", so the final comparison treats an unaligned player as
            // invitable.
            int inviteUserAllianceId = anotherUser.Alliance != null
                                                ? anotherUser.Alliance.Id
                                                : -1;

            return CoreBase.Game.User.Alliance.Id != inviteUserAllianceId;
        }
    }

    /// <summary>
    /// Linear scan of sendedRequests by user Id.
    /// </summary>
    private bool IsAlreadyInvited(UserData user)
    {
        for (int i = 0; i < sendedRequests.Count; i++)
        {
            if (sendedRequests[i].User.Id == user.Id) return true;
        }

        return false;
    }
}

/// <summary>
/// One label/value row. Its texts and flags are EZData properties, and the plain properties read
/// and write those.
/// </summary>
public class EnemyStatisticItem : DynamicControl
{
    private readonly EZData.Property<string> _privateLabelTextProperty = new EZData.Property<string>();

    /// <summary>
    /// The label comes from Statistics_List indexed by the enum's integer value. Other values go
    /// through Math.Round, which rounds halves to even, so 1234.5 shows as 1234 with thousands
    /// separators.
    /// </summary>
    public EnemyStatisticItem(StatisticType type, double value, string prefab = "EnemyPlayerPanel/StatsLine")
        : base(prefab)
    {
        LabelText = (string)Language.Information_AboutOtherPlayers_Dialog.Statistics_List[(int)type];

        if (type == StatisticType.LastVisit)
            CountText = Helper.SecondsToString(value + Time.realtimeSinceStartup, " ");
        else CountText = Helper.FormatNumberWithSeparator(Math.Round(value));
    }

    /// <summary>
    /// Converts seconds to whole days, rounding up: 90000 / 86400 ≈ 1.04, which shows as 2.
    /// </summary>
    public EnemyStatisticItem(string name, float value, string prefab = "EnemyPlayerPanel/StatsLine")
        : base(prefab)
    {
        LabelText = name;
        CountText = Helper.FormatNumberWithSeparator(Mathf.CeilToInt(value / 86400F));
    }

    /// <summary>
    /// Shows both texts unchanged.
    /// </summary>
    public EnemyStatisticItem(string name, string value, string prefab = "EnemyPlayerPanel/StatsLine")
        : base(prefab)
    {
        LabelText = name;
        CountText = value;
    }

    public EZData.Property<string> LabelTextProperty
    {
        get
        {
            return _privateLabelTextProperty;
        }
    }
    public string LabelText
    {
        get
        {
            return LabelTextProperty.GetValue();
        }
        set
        {
            LabelTextProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateCountTextProperty = new EZData.Property<string>();
    public EZData.Property<string> CountTextProperty
    {
        get
        {
            return _privateCountTextProperty;
        }
    }
    public string CountText
    {
        get
        {
            return CountTextProperty.GetValue();
        }
        set
        {
            CountTextProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<bool> _privateIsLightLineProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsLightLineProperty
    {
        get
        {
            return _privateIsLightLineProperty;
        }
    }
    public bool IsLightLine
    {
        get
        {
            return IsLightLineProperty.GetValue();
        }
        set
        {
            IsLightLineProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<bool> _privateIsVisibleLineProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsVisibleLineProperty
    {
        get
        {
            return _privateIsVisibleLineProperty;
        }
    }
    public bool IsVisibleLine
    {
        get
        {
            return IsVisibleLineProperty.GetValue();
        }
        set
        {
            IsVisibleLineProperty.SetValue(value);
        }
    }


    protected override void CreateControls()
    {
        base.CreateControls();
        // The separator line is hidden only for the first child of its parent (IndexInParent 0).
        IsVisibleLine = IndexInParent != 0;
    }
}

/// <summary>
/// Caption row for a block, with a bindable caption text.
/// </summary>
public class EnemyStatisticCaptionBlock : DynamicControl
{
    private readonly EZData.Property<string> _privateCaptionTextProperty = new EZData.Property<string>();

    public EnemyStatisticCaptionBlock() : base("EnemyPlayerPanel/CaptionLine") { }

    public EZData.Property<string> CaptionTextProperty
    {
        get
        {
            return _privateCaptionTextProperty;
        }
    }
    public string CaptionText
    {
        get
        {
            return CaptionTextProperty.GetValue();
        }
        set
        {
            CaptionTextProperty.SetValue(value);
        }
    }
}

public class EnemyStatisticHeaderBlock : DynamicControl
{
    public EnemyStatisticHeaderBlock() : base("EnemyPlayerPanel/BackgroundHeader")
    {
    }
}

public class HorizontalButtonsContainer : DynamicControl
{
    public HorizontalButtonsContainer() : base("EnemyPlayerPanel/HorizontalButtonsContainer")
    {
    }

    protected override void CreateControls()
    {
        // Set before base.CreateControls runs, so the horizontal layout is in place when the base
        // builds the control.
        _layoutType = LayoutType.Horizontal;
        base.CreateControls();
    }
}

/// <summary>
/// Bindable button texts and state flags for adding, removing, blocking and unblocking the shown
/// player. Subclasses supply whether the unblock dialog shows its close button.
/// </summary>
public abstract class StatsContactBlock : DynamicControl
{
    /// <summary>
    /// Captured from the "user" data in CreateControls; every click handler acts on this user's Id.
    /// </summary>
    private UserData _user;

    public abstract bool UnblockContactCloseButtonVisible { get; }

    private readonly EZData.Property<string> _privateUnblockButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> UnblockButtonTextProperty
    {
        get
        {
            return _privateUnblockButtonTextProperty;
        }
    }

    public string UnblockButtonText
    {
        get
        {
            return UnblockButtonTextProperty.GetValue();
        }
        set
        {
            UnblockButtonTextProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateBlockButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> BlockButtonTextProperty
    {
        get
        {
            return _privateBlockButtonTextProperty;
        }
    }

    public string BlockButtonText
    {
        get
        {
            return BlockButtonTextProperty.GetValue();
        }
        set
        {
            BlockButtonTextProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateRemoveContactButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> RemoveContactButtonTextProperty
    {
        get
        {
            return _privateRemoveContactButtonTextProperty;
        }
    }

    public string RemoveContactButtonText
    {
        get
        {
            return RemoveContactButtonTextProperty.GetValue();
        }
        set
        {
            RemoveContactButtonTextProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateAddContactButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> AddContactButtonTextProperty
    {
        get
        {
            return _privateAddContactButtonTextProperty;
        }
    }


    public string AddContactButtonText
    {
        get
        {
            return AddContactButtonTextProperty.GetValue();
        }
        set
        {
            AddContactButtonTextProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<bool> _privateIsBlockedContactProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsBlockedContactProperty
    {
        get
        {
            return _privateIsBlockedContactProperty;
        }
    }

    public bool IsBlockedContact
    {
        get
        {
            return IsBlockedContactProperty.GetValue();
        }
        set
        {
            IsBlockedContactProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<bool> _privateIsBlockContactEnableProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsBlockContactEnableProperty
    {
        get
        {
            return _privateIsBlockContactEnableProperty;
        }
    }

    public bool IsBlockContactEnable
    {
        get
        {
            return IsBlockContactEnableProperty.GetValue();
        }
        set
        {
            IsBlockContactEnableProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<bool> _privateIsAddedContactProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsAddedContactProperty
    {
        get
        {
            return _privateIsAddedContactProperty;
        }
    }

    public bool IsAddedContact
    {
        get
        {
            return IsAddedContactProperty.GetValue();
        }
        set
        {
            IsAddedContactProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateAddContactIsEnableProperty = new EZData.Property<bool>();
    public EZData.Property<bool> AddContactIsEnableProperty
    {
        get
        {
            return _privateAddContactIsEnableProperty;
        }
    }

    public bool AddContactIsEnable
    {
        get
        {
            return AddContactIsEnableProperty.GetValue();
        }
        set
        {
            AddContactIsEnableProperty.SetValue(value);
        }
    }


    /// <summary>
    /// Passed to the size controller as the "spacing" parameter each time PreferableSize is read.
    /// It defaults to 50 and ApplySpacing replaces it.
    /// </summary>
    private int _spacing;

    public StatsContactBlock(int spacing = 50) : base("EnemyPlayerPanel/StatsContactBlock")
    {
        _spacing = spacing;
    }

    #region Class Overrides

    public override Point PreferableSize
    {
        get
        {
            // Set on every read so that a changed _spacing takes effect in the size computed by
            // the base.
            _preferableSizeController.SetParameter("spacing", _spacing);
            return base.PreferableSize;
        }
    }

    /// <summary>
    /// Sets the texts, captures the user, sets the enable flags, subscribes to changes, and then
    /// computes the initial flags.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        BlockButtonText = Language.Common.Block;
        UnblockButtonText = Language.Common.Deblock;
        AddContactButtonText = Language.Information_AboutOtherPlayers_Dialog.AddContact;
        RemoveContactButtonText = Language.Common.DeleteContact;

        this._user = GetData<UserStatistic>("user").User;

        // Both actions are disabled when the block shows the current user's own profile.
        AddContactIsEnable = CoreBase.Game.User.Id != _user.Id;
        IsBlockContactEnable = CoreBase.Game.User.Id != _user.Id;

        CoreBase.Game.BlacklistManager.BlacklistChanged += UpdateEventHandler;
        CoreBase.Game.ContactsManager.ContactsChanged += UpdateEventHandler;

        UpdateButtons();
    }

    public override void Clean()
    {
        CoreBase.Game.BlacklistManager.BlacklistChanged -= UpdateEventHandler;
        CoreBase.Game.ContactsManager.ContactsChanged -= UpdateEventHandler;

        base.Clean();
    }

    /// <summary>
    /// Ignores the update type and the ids and always refreshes both flags.
    /// </summary>
    void UpdateEventHandler(UpdateTypes type, List<int> data)
    {
        UpdateButtons();
    }

    #endregion

    /// <summary>
    /// Looks up the shown user's Id in the local user's Contacts and BlacklistUsers dictionaries.
    /// </summary>
    public void UpdateButtons()
    {
        IsAddedContact = CoreBase.Game.User.Contacts.ContainsKey(_user.Id);
        IsBlockedContact = CoreBase.Game.User.BlacklistUsers.ContainsKey(_user.Id);
    }

    public void ApplySpacing(int spacing)
    {
        _spacing = spacing;
        Update();
    }

    #region Add Contact

    /// <summary>
    /// Only opens the add dialog. IsAddedContact changes only when ContactsChanged fires.
    /// </summary>
    public void AddContactClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.OpenAddUserContactDialog(_user);
    }

    #endregion

    #region Remove Contact

    /// <summary>
    /// Confirmation first; Yes runs DoRemoveContact and No goes back.
    /// </summary>
    public virtual void RemoveContactClick()
    {
        PanelManager.OpenAlertDialog(Language.Common.DeleteContact,
                                     Language.Message.YouSureYouWantToDeleteContact,
                                     DoRemoveContact,
                                     Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
    }

    protected void DoRemoveContact()
    {
        // Closes the dialog before asking the server to delete the contact. The flags update only
        // through the ContactsChanged event.
        PanelManager.Back();
        SoundManager.Instance.PlaySoundByName("block_contact_alert");
        CoreBase.Server.Contacts.DeleteContact(_user.Id);
    }

    #endregion

    #region Block Contact

    public void BlockContactClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        // Only opens the blacklist dialog; IsBlockedContact follows later through
        // BlacklistChanged.
        PanelManager.OpenAddBlacklistUserDialog(_user);
    }

    #endregion

    #region Unblock Contact

    public void UnblockContactClick()
    {
        // Uses the AlertDialogData form so it can add a warning text and control the close button
        // through UnblockContactCloseButtonVisible.
        PanelManager.OpenAlertDialog(new PanelManager.AlertDialogData
        {
            Caption = Language.Message.Attention,
            Text = Language.Information_AboutOtherPlayers_Dialog.YouSureYouWantToDeblockThisPlayer,
            YesAction = DoUnblockContact,
            YesText = Language.Common.Yes,
            NoAction = PanelManager.Back,
            NoText = Language.Common.Noo,
            WarningMessage = Language.Information_AboutOtherPlayers_Dialog.IfYouDeblockPlayerYouWillSeeHisMessagesAgainInChatAndReceiveLettersFromHim,
            ShowCloseXButton = UnblockContactCloseButtonVisible
        });
    }

    private void DoUnblockContact()
    {
        PanelManager.Back();
        SoundManager.Instance.PlaySoundByName("add_contact_alert");
        // Sends a one-element list holding the shown user's Id.
        CoreBase.Server.BlackList.RemoveBlackusers(new List<int> { _user.Id });
    }

    #endregion
}
