/*
 * Base row for a location found by the sentinel search. It keeps the world location and, when the
 * owner's alliance has a nonzero id, its alliance data. CreateControls records the player's city
 * id, publishes the owner state, and adds a button container that subclasses fill with the action
 * callbacks defined here. Each action runs its permission and unit checks in order, shows an alert
 * at the first failure, or opens the matching panel. Player statistics and alliance info are
 * requested from the server on demand. Their handlers unsubscribe themselves, and Clean
 * unsubscribes them as well.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Base item for a location found by the sentinel search
/// </summary>
public class SentinelLocation : DynamicControl
{
    /// <summary>
    /// State is cast to int for the bound LocationOwnerState, so these numeric values are what the
    /// view receives.
    /// </summary>
    public enum LocationState
    {
        FriendFriendState = 0,
        EnemyLocationState = 1,
        MylocationState = 2,
        NeutralLocation = 3
    } ;

    #region Properies
    protected readonly WorldLocationData WorldLocationData;

    /// <summary>
    /// Blocks repeated statistic requests until OnStatisticReceived clears it.
    /// </summary>
    protected bool StatisticRequested;
    /// <summary>
    /// Alliance Data
    /// </summary>
    protected AllianceData AllianceData;
    /// <summary>
    /// Members of the alliance
    /// </summary>
    protected List<AllianceMemberData> Members;

    protected CompetitionData MonsterCompetitionData;

    /// <summary>
    /// Created in CreateControls, so subclasses may add buttons only after calling
    /// base.CreateControls.
    /// </summary>
    protected SentinelButtons Buttons;

    /// <summary>
    /// Copied from Data.CityId in CreateControls; GetMarch depends on it, so it must be called
    /// after that point.
    /// </summary>
    protected int CityId;

    private readonly EZData.Property<int> _privateLocationOwnerStateProperty = new EZData.Property<int>();
    public EZData.Property<int> LocationOwnerStateProperty
    {
        get { return _privateLocationOwnerStateProperty; }
    }
    public int LocationOwnerState
    {
        get { return LocationOwnerStateProperty.GetValue(); }
        set { LocationOwnerStateProperty.SetValue(value); }
    }

    /// <summary>
    /// Defaults to FriendFriendState (value 0) until a subclass assigns it.
    /// </summary>
    public LocationState State { get; protected set; }

    /// <summary>
    /// True while a kingdom competition is active. Otherwise it is true only when the target has no
    /// phantom and the point's Z equals the player's kingdom. Example: no competition, and the
    /// target sits in kingdom 2 while the player is in kingdom 1, so the result is false.
    /// </summary>
    private bool CanAttackInCompetition
    {
        get
        {
            if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive)
            {
                return true;
            }
            if (WorldLocationData.Data.User.CityPhantom == null &&
                WorldLocationData.Data.Point.Z == CoreBase.Game.User.CurrentCity.KingdomId)
            {
                return true;
            }
            return false;
        }
    }
    #endregion

    #region Constructors

    public SentinelLocation(WorldLocationData worldLocationData, string prefabName)
        : base(prefabName)
    {
        WorldLocationData = worldLocationData;

        var location = WorldLocationData.Data.User;
        var alliance = location != null ? location.Alliance : null;
        if (alliance != null && alliance.Id != 0)
        {
            AllianceData = alliance;
        }
    }

    #endregion

    public override void Clean()
    {
        base.Clean();
        // Both handlers are removed even if they were never added, which C# allows without error.
        CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoHandler;
        CoreBase.Server.Enemy.UserStatisticReceivedEvent -= OnStatisticReceived;
    }

    public void ShowPlayerInfo()
    {
        if (StatisticRequested) return;
        StatisticRequested = true;
        CoreBase.Server.Enemy.RequestUserStatistic(WorldLocationData.Data.User.Id);
        CoreBase.Server.Enemy.UserStatisticReceivedEvent += OnStatisticReceived;
    }

    /// <summary>
    /// Returns false whenever either side has no alliance. AllianceData is null for owners whose
    /// alliance id is 0.
    /// </summary>
    protected bool IsFriend()
    {
        if (AllianceData != null && CoreBase.Game.User.Alliance != null)
        {
            return AllianceData.Id == CoreBase.Game.User.Alliance.Id;
        }
        else
        {
            return false;
        }
    }

    protected MarchData GetMarch()
    {
        // The priority order is Come, then Parade, then Raid; the first non-null result is
        // returned.
        var march = DataHelper.GetMarchByPoint(WorldLocationData.Data.Point, CityId, MarchDirection.Come)
                    ?? DataHelper.GetMarchByPoint(WorldLocationData.Data.Point, CityId, MarchDirection.Parade)
                    ?? DataHelper.GetMarchByPoint(WorldLocationData.Data.Point, CityId, MarchDirection.Raid);

        return march;
    }

    /// <summary>
    /// Selection of template
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        CityId = Data.CityId;

        LocationOwnerState = (int)State;

        //Buttons initialization
        Buttons = IoCSetup.Resolve<SentinelButtons>();
        AddChild(Buttons);
    }

    #region Callbacks
    /// <summary>
    /// The checks run in order: the attack is allowed, a march can be sent, raid units exist, and
    /// competition rules permit it. Each failure shows an alert or stops. Closing the competition
    /// alert asks the enclosing SentinelContent, if any, to SendMessage before going back.
    /// </summary>
    protected void Attack()
    {
        if (!MarchManager.CanAttackCity(WorldLocationData.Data))
            return;
        if (!MarchManager.CanSendMarch(Data.CityId, true))
            return;
        if (!DataHelper.HasUnits(MarchType.Raid, CoreBase.Game.User.CurrentCityId))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.NoAvailableForces, PanelManager.Back,
                    Language.Common.Close);
            return;
        }
        if (!CanAttackInCompetition)
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.Warnings[108],
                () =>
                {
                    var sentinelContent = FindParent<SentinelContent>();
                    if (sentinelContent != null)
                    {
                        sentinelContent.SendMessage();
                        PanelManager.Back();
                    }
                    else
                    {
                        PanelManager.Back();
                    }
                },
                Language.Common.Close);
            return;
        }
        if (WorldLocationData != null)
        {
            // A capital of level 5 or below needs a Yes/No confirmation: Yes runs
            // ConfirmAttackAction, No goes back with a close sound. Example: level 5 asks; level 6
            // attacks at once.
            if (WorldLocationData.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Capital &&
                WorldLocationData.Data.User.CityLevel <= 5)
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention,
                    Language.Message.AttackCityLvlLessSix,
                    ConfirmAttackAction,
                    Language.Common.Yes,
                    () =>
                        {
                            PanelManager.Back();
                            SoundManager.Instance.PlaySoundByName("window_close");
                        },
                    Language.Common.Noo,
                    true);
            }
            else
            {
                ConfirmAttackAction();
            }
        }
    }

    protected void ConfirmAttackAction()
    {
        // Closing alerts first removes the confirmation dialog before the send-units panel opens.
        PanelManager.CloseAlerts();
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.ShowWorldSendUnitsPanel(WorldLocationData, MarchType.Raid);
    }

    /// <summary>
    /// Mirrors Attack with spy units and a different CanSendMarch call, and has no low-level
    /// capital confirmation.
    /// </summary>
    protected void Spy()
    {
        if (!MarchManager.CanAttackCity(WorldLocationData.Data))
            return;
        if (!MarchManager.CanSendMarch(CoreBase.Game.User.CurrentCityId, false, true))
            return;
        if (!DataHelper.HasUnits(MarchType.Spy, CoreBase.Game.User.CurrentCityId))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.NoAvailableForces, PanelManager.Back,
                    Language.Common.Close);
            return;
        }

        if (!CanAttackInCompetition)
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.Warnings[108],
                () =>
                {
                    var sentinelContent = FindParent<SentinelContent>();
                    if (sentinelContent != null)
                    {
                        sentinelContent.SendMessage();
                        PanelManager.Back();
                    }
                    else
                    {
                        PanelManager.Back();
                    }
                },
                Language.Common.Update);
            return;
        }

        if (WorldLocationData != null)
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            PanelManager.ShowWorldSendUnitsPanel(WorldLocationData, MarchType.Spy);
        }
    }

    /// <summary>
    /// Reinforce action
    /// </summary>
    protected void Help()
    {
        // Does nothing while the server plugin is waiting on a command.
        if (Server.BasePlugin.IsWaitCommand) return;
        bool isAllianceMember = DataHelper.IsAllianceMember(WorldLocationData);
        // Non-members of the player's alliance must pass the attack check first.
        if (!isAllianceMember && !MarchManager.CanAttackCity(WorldLocationData.Data))
            return;
        if (!MarchManager.CanSendMarch(Data.CityId, false, !isAllianceMember))
            return;

        if (isAllianceMember)
        {
            // Alliance members need at least one Market in the current city. Otherwise an alert
            // names the Market building.
            List<BuildingData> buildingData = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Market, CoreBase.Game.User.CurrentCityId);
            if (buildingData.Count == 0)
            {
                var messageWarning = String.Format(Language.Message.ToPerformThisActionYouHaveToConstructBuildingN, DataHelper.GetBuildingName(DataHelper.GetBuildingInfo(DictionaryInfo.BuildingType.Market, CityType.City), 0));
                PanelManager.OpenAlertWithoutYesButton(Language.Message.Attention, messageWarning, PanelManager.Back, Language.Common.Close);
                return;
            }
            // The subscription must come before the request. The reply arrives through
            // AllianceInfoHandler, which loads Members and opens the send-resources panel.
            CoreBase.Server.Alliance.AllianceInfo += AllianceInfoHandler;
            CoreBase.Game.AllianceManager.GetAllianceInfo(CoreBase.Game.User.Alliance.Id);
        }
        else
        {
            // For non-members the send-units panel opens with MarchType.Spy.
            PanelManager.ShowWorldSendUnitsPanel(WorldLocationData, MarchType.Spy);
        }
    }

    /// <summary>
    /// Sends relocation units and needs only the march and unit checks.
    /// </summary>
    protected void Reinforce()
    {
        if (!MarchManager.CanSendMarch(CoreBase.Game.User.CurrentCityId, true))
            return;
        if (!DataHelper.HasUnits(MarchType.Relocation, CoreBase.Game.User.CurrentCityId))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.NoAvailableForces, PanelManager.Back,
                    Language.Common.Close);
            return;
        }

        if (WorldLocationData != null)
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            PanelManager.ShowWorldSendUnitsPanel(WorldLocationData, MarchType.Relocation);
        }
    }

    protected void Capture()
    {
        if (!MarchManager.CanAttackCity(WorldLocationData.Data))
            return;
        if (!MarchManager.CanSendMarch(CoreBase.Game.User.CurrentCityId, true))
            return;
        if (!DataHelper.HasUnits(MarchType.Raid, CoreBase.Game.User.CurrentCityId))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.NoAvailableForces, PanelManager.Back,
                    Language.Common.Close);
            return;
        }

        if (WorldLocationData != null)
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            PanelManager.ShowWorldSendUnitsPanel(WorldLocationData, MarchType.Raid);
        }
    }

    /// <summary>
    /// Information about point in Sentinel action
    /// </summary>
    protected void Info()
    {
        // Shows the location dialog for the stored point.
        if (WorldLocationData == null)
            return;
        PanelManager.ShowWorldLocationDialog(WorldLocationData, WorldLocationData.Point);
    }

    /// <summary>
    /// Recall action
    /// </summary>
    protected void Recall()
    {
        if (WorldLocationData == null)
            return;
        // Only Come and Parade marches are looked up here, so a Raid-only march at the point leads
        // to no action.
        var march = DataHelper.GetMarchByPoint(WorldLocationData.Data.Point, Data.CityId, MarchDirection.Come)
                    ?? DataHelper.GetMarchByPoint(WorldLocationData.Data.Point, Data.CityId, MarchDirection.Parade);
        if (march == null)
            return;
        if (march.Direction == MarchDirection.Parade || march.Direction == MarchDirection.Come)
        {
            PanelManager.OpenCancelMarchDialog(march);
        }
        else if (march.Direction != MarchDirection.Return)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.YourForcesOnTheirWay, PanelManager.Back, Language.Common.Back);
        }
    }

    /// <summary>
    /// Needs Members, which AllianceInfoHandler loads, and the target's user. The target is matched
    /// by user id. Example: a limit of 3 marches with 3 already sent shows the caravan-limit alert
    /// instead of the panel. If no member matches, a warning alert is shown.
    /// </summary>
    protected void OpenSendResourcesPanel()
    {
        if (Members == null)
            return;
        if (WorldLocationData == null || WorldLocationData.Data == null ||
            WorldLocationData.Data.User == null)
            return;
        bool isFind = false;

        for (int i = 0; i < Members.Count; i++)
        {
            if (Members[i].User.Id != WorldLocationData.Data.User.Id)
                continue;
            if (CoreBase.Game.User.CurrentCity.March.Count >= DataHelper.GetMaxMarch(CoreBase.Game.User.CurrentCityId))
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention,
                    String.Format(Language.Market_Dialog.ReachedMaxNumberOfTradingCaravansSentAtTheSameTime),
                    PanelManager.Back, Language.Common.Back);
            }
            else
            {
                PanelManager.OpenSendResourcePanel(Members[i], Data.CityId);
            }
            isFind = true;
            break;
        }
        if (!isFind)
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.Warnings[51],
                PanelManager.Back,
                Language.Common.Back);
        }
    }

    private void AllianceInfoHandler(AllianceData ally)
    {
        // Unsubscribes first, so each Help click handles only one reply.
        CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoHandler;

        // Replies about any alliance other than the player's are ignored.
        if (CoreBase.Game.User.Alliance == null || ally.Id != CoreBase.Game.User.Alliance.Id)
            return;

        if (ally.Members == null || ally.Members.List == null)
            return;

        Members = ally.Members.List;

        // Sorts the received member list itself by user name with String.Compare, which is
        // culture-sensitive.
        Members.Sort((mmb1, mmb2) => { return (String.Compare(mmb1.User.Name, mmb2.User.Name)); });

        OpenSendResourcesPanel();
    }

    private void OnStatisticReceived(Data.UserStatistic statistic)
    {
        // One-shot handler: it unsubscribes, opens the enemy player panel on its Info tab, and
        // allows a new request.
        CoreBase.Server.Enemy.UserStatisticReceivedEvent -= OnStatisticReceived;
        PanelManager.ShowEnemyPlayerPanel(statistic, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
        StatisticRequested = false;
    }
    #endregion
}
