/*
 * Drives the three-button action strip shown for another player's location on the world map. It
 * picks button captions and visibility from the location type, alliance membership, kingdom and
 * competition state, and routes each click to an attack, spy, reinforcement, resource-sending or
 * assault flow. Before any click runs, a guard asks for confirmation when the target is a city at
 * the same Z coordinate as the player's current city while that city has a phantom. CreateControls
 * subscribes to location and alliance-change events and, for a wonder viewed by an alliance
 * leader, requests the wonder state; the reply lands in _wonderState and drives dignity placement
 * and enablement. Clean detaches every handler this class may have attached.
 */
using System.Collections.Generic;
using Data;
using EZData;
using Server;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class WorldEnemyUserButtonBlock : ThreeButtonBlock
{
    #region Private Fields

    /// <summary>
    /// Filled only by AllianceInfoHandler with the player's alliance roster sorted by name, and
    /// read by OpenSendResourcesPanel to find the location owner among the members.
    /// </summary>
    private List<AllianceMemberData> _members;
    /// <summary>
    /// Null until the server answers RequestWonderState; HasDignityMechanics, isTeamMate and the
    /// dignity button enablement all treat null as having no rights over the wonder.
    /// </summary>
    protected WonderStateData _wonderState;
    /// <summary>
    /// Both flags are recomputed on each UpdateControls and then read by the click actions to
    /// choose between the hostile and the friendly flow.
    /// </summary>
    private bool _isResourceLocation;
    private bool _isAllianceMember;
    /// <summary>
    /// Taken from the location in CreateControls and refreshed by LocationReceivedHandler when the
    /// server reports the same user; the dignity button is enabled only while this is
    /// DignityId.None.
    /// </summary>
    private DignityId _dignityId;

    #endregion

    public WorldEnemyUserButtonBlock()
        : base(null)
    {
    }

    #region Controls

    #region DignityPosition

    /// <summary>
    /// Bindable position of the dignity control; SetDignityPosition rewrites its x and y on every
    /// update.
    /// </summary>
    private readonly Property<Vector3> _privateDignityPositionProperty = new Property<Vector3>();

    public Property<Vector3> DignityPositionProperty
    {
        get { return _privateDignityPositionProperty; }
    }

    public Vector3 DignityPosition
    {
        get { return DignityPositionProperty.GetValue(); }
        set { DignityPositionProperty.SetValue(value); }
    }

    #endregion

    #region ShowOnlyDignity

    private readonly Property<bool> _privateShowOnlyDignityProperty = new Property<bool>();

    public Property<bool> ShowOnlyDignityProperty
    {
        get { return _privateShowOnlyDignityProperty; }
    }

    public bool ShowOnlyDignity
    {
        get { return ShowOnlyDignityProperty.GetValue(); }
        set { ShowOnlyDignityProperty.SetValue(value); }
    }

    #endregion

    #endregion

    #region Overrides

    /// <summary>
    /// A city target at the same Z coordinate as the player's current city, while that city has a
    /// phantom, first gets the enemy-kingdom confirmation, and LeftClickAction runs only on Go On.
    /// Any other target goes straight to the action.
    /// </summary>
    public override void LeftClick()
    {
        if (
            Data!=null && 
            (Data.WorldLocation.Data.Type == LocationType.City &&
            CoreBase.Game.User.CurrentCity.CityPhantom != null &&
            CoreBase.Game.User.CurrentCity.Point.Z == Data.WorldLocation.Data.Point.Z))
            ShowKingdomsAlertDialog(LeftClickAction);
        else
            LeftClickAction();
    }

    /// <summary>
    /// Same confirmation guard as LeftClick, wrapping the spy or resource-sending flow.
    /// </summary>
    public override void RightClick()
    {
        if (
            Data != null &&
            Data.WorldLocation.Data.Type == LocationType.City &&
             CoreBase.Game.User.CurrentCity.CityPhantom != null &&
            CoreBase.Game.User.CurrentCity.Point.Z == Data.WorldLocation.Data.Point.Z)
            ShowKingdomsAlertDialog(RightClickAction);
        else
            RightClickAction();
    }

    /// <summary>
    /// Same confirmation guard as LeftClick, wrapping the assault flow.
    /// </summary>
    public override void CenterClick()
    {
        if (Data != null &&
            Data.WorldLocation.Data.Type == LocationType.City && 
           CoreBase.Game.User.CurrentCity.CityPhantom != null &&
            CoreBase.Game.User.CurrentCity.Point.Z == Data.WorldLocation.Data.Point.Z)
            ShowKingdomsAlertDialog(CenterClickAction);
        else
            CenterClickAction();
    }

    /// <summary>
    /// Returns the alliance of the user holding the location, or null when no user is attached;
    /// CenterClickAction uses it for the assault requirement.
    /// </summary>
    private AllianceData GetLocationAlliance()
    {
        var locUser = Data.WorldLocation.Data.User;
        return locUser != null ? locUser.Alliance : null;
    }

    /// <summary>
    /// One-shot reply to the request made in RightClickAction. It unsubscribes itself first so that
    /// later alliance info broadcasts do not reopen the panel. It then sorts the members by name,
    /// case-insensitively with the invariant culture, and opens the send-resources panel.
    /// </summary>
    private void AllianceInfoHandler(AllianceData ally)
    {
        CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoHandler;
        // A reply for another alliance, or the player having left the alliance, stops here without
        // touching _members; because the handler is already detached, this also ends the wait for
        // that click.
        if (CoreBase.Game.User.Alliance == null || CoreBase.Game.User.Alliance.Id != ally.Id) return;
        _members = ally.Members.List;
        _members.Sort((mmb1, mmb2) =>
        {
            return string.Compare(mmb1.User.Name, mmb2.User.Name, System.StringComparison.InvariantCultureIgnoreCase);
        });
        OpenSendResourcesPanel();
    }

    /// <summary>
    /// Scans the sorted roster for the member whose user id matches the location's owner. On the
    /// first match it either warns that the march limit is reached or opens the send-resources
    /// panel for that member, then stops. If the owner is not in the roster, nothing opens.
    /// </summary>
    private void OpenSendResourcesPanel()
    {
        // Any missing link from Data down to the owner aborts silently; these are the same checks
        // that DataIsActual makes.
        if (Data == null) return;
        if (Data.WorldLocation == null) return;
        if (Data.WorldLocation.Data == null) return;
        if (Data.WorldLocation.Data.User == null) return;
        var marchesCount = CoreBase.Game.User.CurrentCity.March.Count;

        for (var i = 0; i < _members.Count; i++)
        {
            if (_members[i].User.Id != Data.WorldLocation.Data.User.Id) continue;
            // The limit is reached when the current city's march count is at or above GetMaxMarch;
            // for example, with 3 marches out and a maximum of 3, the dialog shows instead of the
            // panel.
            if (marchesCount >= DataHelper.GetMaxMarch(CoreBase.Game.User.CurrentCityId))
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention,
                    string.Format(Language.Market_Dialog.ReachedMaxNumberOfTradingCaravansSentAtTheSameTime),
                    () =>
                    {
                        PanelManager.Back();
                        SoundManager.Instance.PlaySoundByName("window_close"); 
                    },
                    Language.Common.Back);
            }
            else
                PanelManager.OpenSendResourcePanel(_members[i], Data.CityId);
            break;
        }
    }

    /// <summary>
    /// Opens dignity selection for the location's owner; missing data is ignored, not reported.
    /// </summary>
    public override void DignityClick()
    {
        if (Data == null) return;
        if (Data.WorldLocation == null) return;
        if (Data.WorldLocation.Data == null) return;
        if (Data.WorldLocation.Data.User == null) return;

        PanelManager.ShowDignitySelectPanel(Data.WorldLocation.Data.User);
    }

    /// <summary>
    /// Decides whether the hostile buttons stay visible. Outside the kingdom competition everything
    /// is allowed. During it, a target is attackable when it has no user, has a city level at or
    /// above the competition threshold, belongs to an alliance with a non-zero id, or has a phantom
    /// city. Otherwise the outcome depends on the player's city phantom and kingdom.
    /// </summary>
    private bool CanAttackUser
    {
        get
        {
            if (!CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive)
            {
                return true;
            }

            var targetUser = Data.WorldLocation.Data.User;
            // Threshold read from the Commons dictionary; only targets below it reach the kingdom
            // checks further down.
            var kingdomLevel = CoreBase.Game.Dictionary.Commons[CommonConstants.KingdomCompetitionAvailableLvl].Value;
           
            if (targetUser == null || targetUser.CityLevel >= kingdomLevel)
            {
                return true;
            }

            if (targetUser.Alliance != null && targetUser.Alliance.Id != 0)
            {
                return true;
            }

            if (targetUser != null &&
                targetUser.CityPhantom != null)
            {
                return true;
            }

            // The target's kingdom is taken from the Z component of the location point.
            var currentCity = CoreBase.Game.User.CurrentCity;
            var targetKingdomId = Data.WorldLocation.Point.Z;
            
            if (currentCity.CityPhantom == null && targetUser.CityPhantom != null)
            {
                return true;
            }

            // By this point the target has no phantom, so this reduces to two allowed cases: the
            // player's city has no phantom and is in the target's kingdom, or it has a phantom and
            // is in another kingdom. For example, no phantom with kingdom 5 against a target at Z
            // 5 returns true.
            return !((currentCity.CityPhantom != null && currentCity.KingdomId == targetKingdomId)
                     ||
                     (currentCity.CityPhantom == null && currentCity.KingdomId != targetKingdomId) ||
                     targetUser.CityPhantom != null);
        }
    }

    /// <summary>
    /// True only when every link from Data down to the location's user is present; it guards the
    /// members that dereference the owner.
    /// </summary>
    private bool DataIsActual
    {
        get
        {
            if (Data == null) return false;
            if (Data.WorldLocation == null) return false;
            if (Data.WorldLocation.Data == null) return false;
            if (Data.WorldLocation.Data.User == null) return false;
            return true;
        }
    }

    /// <summary>
    /// Width stays 570. Height drops from 150 to 80 when neither the dignity control nor either
    /// center button is shown.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            var height = 150;
            if (!DignityVisible && !CenterButtonVisible && !CenterDisabledButtonVisible)
                height = 80;
            return new Point(570, height);
        }
    }

    /// <summary>
    /// Applies only to a wonder in the player's kingdom that the player does not hold and whose
    /// owner has no phantom city. The wonder state must have arrived and name the player's
    /// alliance, and the player must lead that alliance.
    /// </summary>
    protected override bool HasDignityMechanics
    {
        get
        {
            return DataIsActual &&
                   Data.WorldLocation.Data.Type == LocationType.Wonder &&
                   !Data.WorldLocation.IsMyLocation &&
                   Data.WorldLocation.IsMyKingdom &&
                   Data.WorldLocation.Data.User.CityPhantom == null &&
                   CoreBase.Game.User.Alliance != null &&
                   _wonderState != null &&
                   CoreBase.Game.User.Alliance.Id == _wonderState.AllianceId &&
                   CoreBase.Game.User.Alliance.Leader.Id == CoreBase.Game.User.Id;
        }
    }

    /// <summary>
    /// Detaches all four subscriptions, including the one-shot wonder-state and alliance-info
    /// handlers that may still be pending, so a closed block stops reacting to server events. It
    /// then defers to the base.
    /// </summary>
    public override void Clean()
    {
        CoreBase.Server.Alliance.UpdateWonderState -= WonderStateRecieveHandler;
        CoreBase.Game.KingdomManager.LocationReceived -= LocationReceivedHandler;
        CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoHandler;
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
        base.Clean();
    }

    /// <summary>
    /// Go On closes the dialog and then runs the deferred click action; Cancel only closes it and
    /// plays the close sound.
    /// </summary>
    protected virtual void ShowKingdomsAlertDialog(System.Action action)
    {
        PanelManager.OpenAlertDialog(Language.Message.Attention,
            Language.KingdomsWar.YouCannotCapturePlaceOfPowerInEnemyKingdom_Text,
            () =>
            {
                PanelManager.Back();
                action();
            },
            Language.Common.GoOn,
            ()=>
            {
                PanelManager.Back();
                SoundManager.Instance.PlaySoundByName("window_close"); 
            }, 
            Language.Common.Cancel, true);
    }

    /// <summary>
    /// Caches the location's dignity id, builds the base controls, then requests the wonder state
    /// only for a wonder when the player is an alliance leader; the reply arrives later through
    /// WonderStateRecieveHandler. The location and alliance-change subscriptions made here are
    /// removed in Clean.
    /// </summary>
    protected override void CreateControls()
    {
        _dignityId = Data.WorldLocation.Data.DignityId;
        base.CreateControls();
        if (Data.WorldLocation.Data.Type == LocationType.Wonder && CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.Leader)
        {
            GetWonderData();
        }

        CoreBase.Game.KingdomManager.LocationReceived += LocationReceivedHandler;

        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
    }

    /// <summary>
    /// Only x and y of the bound position change; z is kept. Wonder teammates get the control at x
    /// 0, everyone else at x 140, both at y -109.
    /// </summary>
    protected virtual void SetDignityPosition()
    {
        if (isTeamMate())
        {
            var position = DignityPosition;
            position.x = 0;
            position.y = -109;
            DignityPosition = position;
        }
        else
        {
            var position = DignityPosition;
            position.x = 140;
            position.y = -109;
            DignityPosition = position;
        }
    }

    /// <summary>
    /// Recomputes captions and visibility on every call, in layers: captions by location kind,
    /// overall visibility, resource-location rules, dignity enablement with alliance hiding, and
    /// finally the kingdom and competition checks. Those last steps only switch buttons off, so
    /// they must stay after the earlier ones.
    /// </summary>
    protected override void UpdateControls()
    {
        base.UpdateControls();

        if (Data == null || Data.WorldLocation == null)
        {
            return;
        }

        SetDignityPosition();

        var worldLocation = Data.WorldLocation;
        _isResourceLocation = DataHelper.IsResourceLocation(Data.WorldLocation);

        _isAllianceMember = DataHelper.IsAllianceMember(Data.WorldLocation);
        // Resource locations get a fixed widget height of 90 and attack, spy and assault captions;
        // other locations swap to reinforcement and help for alliance members.
        if (_isResourceLocation)
        {
            UIWidget.height = 90;
            LeftText = Language.Common.ToAttack;
            RightText = Language.Common.Spy;
            CenterText = Language.Common.Assault;
        }
        else
        {
            LeftText = _isAllianceMember
                ? Language.Common.Reinforcement
                : Language.Common.ToAttack;
            RightText = _isAllianceMember
                ? Language.Common.Help
                : Language.Common.Spy;
            CenterText = Language.Common.Onslaught;
        }

        // Skipped when the location has no data, leaving Visible as it was before this point.
        if (worldLocation.Data != null)
            Visible = (!worldLocation.IsMyLocation && worldLocation.Data.User != null) ||
                      (worldLocation.Data.Type == LocationType.City);

        // On a resource location the block is hidden when nobody owns it. For an enemy owner it is
        // shown only while no march from this city is heading there; otherwise it is shown unless
        // the location is the player's own. Attack and spy buttons are hidden for alliance
        // members.
        if (_isResourceLocation)
        {
            LeftButtonVisible = !_isAllianceMember;
            RightButtonVisible = !_isAllianceMember;
            CenterButtonVisible = false;
            CenterDisabledButtonVisible = false;

            var currMarch = DataHelper.GetMarchByPoint(worldLocation.Data.Point,
                Data.CityId, MarchDirection.To);
            if (!DataHelper.IsAnyPlayerOwnLocation(worldLocation))
                Visible = false;

            else if (DataHelper.IsEnemyPlayerOwnLocation(worldLocation))
                Visible = currMarch == null;
            else
                Visible = !DataHelper.IsMyResourceLocation(worldLocation);
        }
        else
        {
            // Needs a loaded wonder state that is neither free nor destructed, and no dignity
            // already assigned.
            DignityButtonEnabled = _wonderState != null &&
                                   _wonderState.State != WonderLocationState.Free &&
                                   _wonderState.State != WonderLocationState.Destructed &&
                                   _dignityId == DignityId.None;

            // Allies lose both assault buttons, and for a city also the help button, leaving only
            // reinforcement.
            if (_isAllianceMember)
            {
                CenterButtonVisible = false;
                CenterDisabledButtonVisible = false;

                if (worldLocation.Data.Type == LocationType.City)
                {
                    RightButtonVisible = false;
                }
            }
        }

        // Outside the player's kingdom no left, right or center button is shown, and the
        // competition check below is not reached.
        if (!worldLocation.IsMyKingdom)
        {
            LeftButtonVisible = false;
            RightButtonVisible = false;
            CenterButtonVisible = false;
            return;
        }

        // Non-resource targets that CanAttackUser rules out during the competition lose all three
        // buttons.
        if (!_isResourceLocation && !CanAttackUser)
        {
            LeftButtonVisible = false;
            RightButtonVisible = false;
            CenterButtonVisible = false;
        }
    }

    /// <summary>
    /// Uses the same leader-of-the-wonder's-alliance conditions as HasDignityMechanics, but without
    /// the kingdom and phantom checks. It also requires the owner to belong to the player's
    /// alliance. Only SetDignityPosition uses it.
    /// </summary>
    protected bool isTeamMate()
    {
        if (!DataIsActual) return false;
        var loc = Data.WorldLocation;
        var user = loc.Data.User;

        return Data.WorldLocation.Data.Type == LocationType.Wonder &&
               !Data.WorldLocation.IsMyLocation &&
               CoreBase.Game.User.Alliance != null &&
               _wonderState != null &&
               CoreBase.Game.User.Alliance.Id == _wonderState.AllianceId &&
               CoreBase.Game.User.Alliance.Leader.Id == CoreBase.Game.User.Id
               && user != null
               && user.Alliance != null
               && user.Alliance.Id == CoreBase.Game.User.Alliance.Id;
    }

    /// <summary>
    /// Subscribes before sending the request so the reply cannot be missed, and asks for the state
    /// of the current city's kingdom.
    /// </summary>
    protected virtual void GetWonderData()
    {
        CoreBase.Server.Alliance.UpdateWonderState += WonderStateRecieveHandler;
        CoreBase.Server.Alliance.RequestWonderState(CoreBase.Game.User.CurrentCity.KingdomId);
    }

    #endregion

    #region Left Button

    /// <summary>
    /// Ignored while a server command is pending or a panel is opening. It then requires an
    /// attackable target, a sendable march and available units, where spy units also count for an
    /// alliance member. A wonder owned by a low-level non-ally diverts to the level-six dialog
    /// instead of the send panel.
    /// </summary>
    protected void LeftClickAction()
    {
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
            return;

        if (
            !MarchManager.CanAttackCity(
                Data.WorldLocation.Data)) return;
        if (!MarchManager.CanSendMarch(Data.CityId, true, false))
            return;
        var canSend = DataHelper.HasUnits(MarchType.Attack, 0);
        if (!_isResourceLocation && _isAllianceMember)
            canSend = canSend ||
                      DataHelper.HasUnits(MarchType.Spy, 0);
        if (!canSend)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NoAvailableForces,
                () =>
                {
                    PanelManager.Back();
                    SoundManager.Instance.PlaySoundByName("window_close"); 
                }, Language.Common.Close);
            return;
        }

        if (CheckPlayerLessThanLevelSix(MarchType.Attack))
        {
            return;
        }

        AttackAction();
    }

    /// <summary>
    /// Returns true after showing the dialog when the target is a wonder whose owner's city level
    /// is 5 or below and who is not in the player's alliance. Callers stop their own flow on true.
    /// </summary>
    private bool CheckPlayerLessThanLevelSix(MarchType marchType)
    {
        if (Data.WorldLocation.Data.Type == LocationType.Wonder &&
            Data.WorldLocation.Data.User.CityLevel <= 5
            && !DataHelper.IsAllianceMember(Data.WorldLocation))
        {
            PanelManager.ShowPlayerLessThanLevelSixDialog(this,
                Data.WorldLocation, marchType, null);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Opens the send-units panel as a reinforcement for allies and as an attack otherwise.
    /// </summary>
    private void AttackAction()
    {
        SoundManager.Instance.PlaySoundByName("click_base"); 
        if (Data == null)
        {
            PanelManager.ShowImposibleAction();
            return;
        }

        PanelManager.ShowWorldSendUnitsPanel(Data.WorldLocation,
            DataHelper.IsAllianceMember(Data.WorldLocation) ? MarchType.Reinforcement : MarchType.Attack);
    }

    #endregion

    #region Right Button

    /// <summary>
    /// For allies this sends resources: a market is required in the current city, and then the
    /// alliance info is requested, with AllianceInfoHandler opening the panel when it arrives. For
    /// others it opens the spy march panel. The attackability check is skipped for allies, and
    /// CanSendMarch gets !_isAllianceMember as its third flag.
    /// </summary>
    private void RightClickAction()
    {
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
            return;

        if (!_isAllianceMember && !MarchManager.CanAttackCity(Data.WorldLocation.Data)) return;

        if (!MarchManager.CanSendMarch(Data.CityId, false, !_isAllianceMember))
            return;
        if (_isAllianceMember)
        {
            var marketList =
                DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Market, CoreBase.Game.User.CurrentCityId);
            // Without a market, the dialog names the market building and the flow stops.
            if (marketList.Count == 0)
            {
                var dialogMessage = string.Format(Language.Message.ToPerformThisActionYouHaveToConstructBuildingN,
                    DataHelper.GetBuildingName(DataHelper.GetBuildingInfo(DictionaryInfo.BuildingType.Market)));
                PanelManager.OpenAlertWithoutYesButton(Language.Message.Attention, dialogMessage,
                    () =>
                    {
                        PanelManager.Back();
                        SoundManager.Instance.PlaySoundByName("window_close"); 
                    }
                    , Language.Common.Close, true);
                return;
            }

            // Subscribe before requesting; the handler detaches itself on the first reply.
            CoreBase.Server.Alliance.AllianceInfo += AllianceInfoHandler;
            CoreBase.Game.AllianceManager.GetAllianceInfo(CoreBase.Game.User.Alliance.Id);
        }
        else
        {
            SoundManager.Instance.PlaySoundByName("click_base"); 
            PanelManager.ShowWorldSendUnitsPanel(Data.WorldLocation, MarchType.Spy);
        }
    }

    #endregion

    #region Center Button

    /// <summary>
    /// Assault flow. After the panel, attackability, march and unit gates, it does nothing if an
    /// assault created by this city already exists. It then needs a built military block and an
    /// alliance for the player. The target must also be a city, a non-city owned by a player above
    /// city level 14, or one owned by a player in a named alliance.
    /// </summary>
    private void CenterClickAction()
    {
        if (PanelManager.Instance.IsPanelOpening)
            return;
        if (!MarchManager.CanAttackCity(Data.WorldLocation.Data)) return;
        if (!MarchManager.CanSendMarch(Data.CityId, true, false))
            return;

        if (!DataHelper.HasUnits(MarchType.Attack, 0))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NoAvailableForces,
                () =>
                {
                    PanelManager.Back();
                    SoundManager.Instance.PlaySoundByName("window_close"); 
                }, Language.Common.Close);
            return;
        }

        if (MarchManager.IsAssaultCreatorMarchExist(Data.CityId))
        {
            return;
        }

        BuildingData militaryBlock = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.MilitaryBlock,
            CoreBase.Game.User.CurrentCityId);
        bool requirementsMilitaryBlock = militaryBlock != null && militaryBlock.CurrentLevelBuilding != null;
        bool requirementsAlliance = CoreBase.Game.User.Alliance != null;
        // For a wonder owned by a level-15 player this is true; for a city it is always false,
        // because cities pass through the explicit City test instead.
        bool requirementsPlayerLevel = Data.WorldLocation.Data.Type !=
                                       LocationType.City && Data.WorldLocation.Data.User.CityLevel > 14;
        // The owner's alliance counts only when its name is non-empty.
        bool requirementsPlayerAlliance = GetLocationAlliance() != null && GetLocationAlliance().Name != string.Empty;

        if (requirementsMilitaryBlock && requirementsAlliance &&
            (Data.WorldLocation.Data.Type == LocationType.City ||
             requirementsPlayerLevel || requirementsPlayerAlliance))
        {
            if (CheckPlayerLessThanLevelSix(MarchType.Storm))
            {
                return;
            }

            StormAction();
            return;
        }

        // When any requirement fails, the dialog receives all four flags so it can show which ones
        // are missing.
        SoundManager.Instance.PlaySoundByName("click_base"); 
        PanelManager.OpenAssaultRequirementsDialog(requirementsMilitaryBlock, requirementsAlliance,
            requirementsPlayerLevel, requirementsPlayerAlliance);
    }

    /// <summary>
    /// Builds panel data with the current city, the target location and the Storm march type, then
    /// opens the assault start-time panel resolved through the IoC container.
    /// </summary>
    private void StormAction()
    {
        if (Data == null)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleAction,
                PanelManager.Back, Language.Common.Close);
            return;
        }
        var data = new PanelData();
        data.CityId = CoreBase.Game.User.CurrentCityId;
        data.WorldLocation = Data.WorldLocation;
        data.Set("marchType", MarchType.Storm);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<SelectAssaultStartTimePanel>(), data, -1f);
    }

    #endregion

    #region Events

    /// <summary>
    /// One-shot handler: it detaches, stores the state, and asks the parent panel to update so
    /// dignity placement and enablement reflect the new state.
    /// </summary>
    protected virtual void WonderStateRecieveHandler(WonderStateData state)
    {
        CoreBase.Server.Alliance.UpdateWonderState -= WonderStateRecieveHandler;
        _wonderState = state;
        ParentPanel.Update();
    }

    /// <summary>
    /// An alliance change can flip membership and the teammate checks, so the controls are
    /// recomputed.
    /// </summary>
    void AllianceChangedHandler(UpdateTypes v)
    {
        UpdateControls();
    }

    /// <summary>
    /// Applies a fresh dignity id only when the received location belongs to the same user as this
    /// block's location, then refreshes. Incomplete or unrelated locations are ignored.
    /// </summary>
    private void LocationReceivedHandler(LocationData location)
    {
        if (location == null || location.User == null) return;
        if (!DataIsActual) return;
        if (Data.WorldLocation.Data.User.Id != location.User.Id) return;
        _dignityId = location.DignityId;
        Update();
    }

    #endregion
}
