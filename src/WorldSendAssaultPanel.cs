/*
 * Panel for sending troops into a group assault, either creating a new one or joining an existing
 * one, depending on the base class's _marchType. CreateControls takes the assault from Data before
 * the base builds its controls, then subscribes to server errors and assault manager events. Clean
 * removes those subscriptions and resets the send lock. TryToSendMarch validates the selection,
 * collects the chosen unit counts, sends the create or join request and locks further clicks until
 * a server error clears the lock. After a create, it waits for AssaultAdd to open the new
 * assault's info. After a join, it waits for the server's reply to show specific warnings.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API;
using UnityEngine;
using Data;

/// <summary>
///     Окно отправки атаки на цель
/// </summary>
internal class WorldSendAssaultPanel : WorldSendUnitsPanel {

    /// <summary>
    /// Assault that the panel is attached to. AssaultUpdateHandler merges server updates into this
    /// same object.
    /// </summary>
    private AssaultData _assaultData;
    /// <summary>
    /// Set after a request is sent so repeated clicks do nothing. HandleError and Clean clear it.
    /// </summary>
    protected bool blockSendClick;

    public WorldSendAssaultPanel() {

    }

    public override void Clean() {
        CoreBase.Server.Error.Error -= HandleError;
        CoreBase.Game.AssaultManager.AssaultUpdate -=
            AssaultUpdateHandler;
        CoreBase.Game.AssaultManager.AssaultJoinResponse -=
            AssaultJoinResponseHandler;
        CoreBase.Game.AssaultManager.AssaultAdd -=
            AssaultAddHandler;
        CoreBase.Game.AssaultManager.AssaultDelete -=
            AssaultDeleteHandler;

        blockSendClick = false;
        base.Clean();
    }

    protected override void CreateControls() {
        // Assigned before base.CreateControls, so it is already set if the base calls overrides
        // such as GetMaxMarchUnit while building controls.
        _assaultData = Data.Get<AssaultData>("assaultData");

        base.CreateControls();
        CoreBase.Server.Error.Error += HandleError;
        CoreBase.Game.AssaultManager.AssaultUpdate +=
            AssaultUpdateHandler;
        CoreBase.Game.AssaultManager.AssaultDelete +=
            AssaultDeleteHandler;
        CoreBase.Game.AssaultManager.AssaultJoinResponse +=
            AssaultJoinResponseHandler;
    }

    protected override void TryToSendMarch(bool force = false, bool noHeroAlertFlag = false) {
        if (blockSendClick) {
            return;
        }

        // Shows the alert only when the hero is neither busy nor selected and the caller has not
        // suppressed it.
        if (!_hero.HeroBusy
            && !_sendHero
            && !noHeroAlertFlag) {
            NoHeroSelectedAlert();
            return;
        }

        if (!DoBasicCheck()) {
            return;
        }

        // Passing force skips the no-aggression check. It also skips the wait subscription after a
        // join, further down.
        if (!force && !CheckMyNoAgression()) {
            return;
        }

        bool hasOwnClan = false, hasNotOwnClan = false;

        Dictionary<UnitId, int> units =
            new Dictionary<UnitId, int>();

        // Only list items of type WorldSendUnitItem with a non-zero selection go into the request.
        for (int i = 0; i < _scroll.ChildCount; i++) {
            WorldSendUnitItem item = _scroll.GetChild(i) as WorldSendUnitItem;


            if (item == null) {
                continue;
            }

            if (item.SelectedCount == 0) {
                continue;
            }

            units[item.Unit.Id] = item.SelectedCount;

            hasNotOwnClan |= item.Unit.Unit.Type != UnitType.Clan;
            hasOwnClan |= item.Unit.Unit.Type == UnitType.Clan;
        }

        if (_marchType == MarchType.AssaultCreate) {
            // The fantom id is sent only when the current city's hero has one available, otherwise
            // 0.
            CoreBase.Server.Assault.CreateAssault(Data.CityId, Data.WorldLocationPoint,
                units, _sendHero, Data.Get<int>("startTime"),
                CoreBase.Game.User.CurrentCity.Hero.FantomAvailable() ? CoreBase.Game.User.CurrentCity.Hero.FantomId : 0);
        }
        else if (_marchType == MarchType.AssaultJoin) {
            CoreBase.Server.Assault.AssaultJoin(_assaultData.Id, Data.CityId,
                units, _sendHero,
                CoreBase.Game.User.CurrentCity.Hero.FantomAvailable() ? CoreBase.Game.User.CurrentCity.Hero.FantomId : 0);
        }

        SoundManager.Instance.PlaySoundByName("click_base", false);
        // Create waits for the new assault to appear. A non-forced join listens for the command
        // reply. A forced join registers neither listener.
        if (_marchType == MarchType.AssaultCreate) {
            CoreBase.Game.AssaultManager.AssaultAdd +=
                AssaultAddHandler;
        }
        else if (!force) {
            Server.BasePlugin.Waiting += WaitSendHandler;
        }

        blockSendClick = true;
    }

    private void HandleError(int errorCode) {
        blockSendClick = false;
    }

    protected override void WaitSendHandler(string cmd, CommandWaitingType type, int error) {
        if (type == CommandWaitingType.None) {
            return;
        }

        // Any reply other than None ends the wait, so the handler runs for a single reply only.
        Server.BasePlugin.Waiting -= WaitSendHandler;

        if (type == CommandWaitingType.Error) {
            if (!Enum.IsDefined(typeof(UserWarning), error)) {
                return;
            }

            // Only these three error codes, and only when they are defined UserWarning values,
            // show a warning. For example, error 1074 reads Warnings[74] and fills in MaxUnits
            // minus CurrentUnits.
            if (error != 1073 && error != 1075 && error != 1074) {
                return;
            }

            try {
                PanelManager.OpenWarningDialog(
                    string.Format(
                        Language.Message.Warnings[error - 1000],
                        _assaultData.MaxUnits - _assaultData.CurrentUnits
                    ));
            }
            catch (Exception) {
                PanelManager.OpenWarningDialog(Language.CommandCenter_MarchMoreDetailed_Screen.Unknown);
            }
        }
    }

    protected override int GetMaxMarchUnit(int CityId) {
        return DataHelper.GetMaxAssaultParty(_assaultData, _marchType, CityId);
    }

    /// <summary>
    /// In join mode, recomputes the shown march time from the slowest selected unit every time a
    /// selection changes.
    /// </summary>
    protected override void UnitChangedHandler(UnitId unitId, int count, int capacity) {
        base.UnitChangedHandler(unitId, count, capacity);

        if (_marchType != MarchType.AssaultJoin) {
            return;
        }

        float slowestSpeed = float.MaxValue;

        for (int i = 0; i < _scroll.ChildCount; i++) {
            WorldSendUnitItem item = _scroll.GetChild(i) as WorldSendUnitItem;

            if (item == null) {
                continue;
            }

            if (item.SelectedCount == 0) {
                continue;
            }

            if (item.UnitInfo.Speed < slowestSpeed) {
                slowestSpeed = item.UnitInfo.Speed;
            }
        }

        // With no units selected the minimum stays at float.MaxValue, and the time shows zero
        // seconds.
        if (slowestSpeed == float.MaxValue) {
            if (_info != null) {
                _info.Time = "[FFF5BB]" + 0 + Language.Common.Timer_Second + "[-]";
            }

            return;
        }

        int time = 0;

        // Hero bonuses enter the calculation only when the hero is being sent.
        if (_sendHero) {
            time = DataHelper.CalculateMarchTime(Data.CityId, Data.WorldLocationPoint,
                slowestSpeed, _marchType, CoreBase.Game.User.GetCity(Data.CityId).Hero, _location.Data.Type);
        }
        else {
            time = DataHelper.CalculateMarchTime(Data.CityId, Data.WorldLocationPoint,
                slowestSpeed, _marchType, null, _location.Data.Type);
        }

        // The time turns red when the march would arrive after the assault's remaining time runs
        // out. This reads the assault from Data again rather than from _assaultData.
        _info.Time = (time > Data.Get<AssaultData>("assaultData").RemainingTime
                         ? "[FF1301]"
                         : "[FFF5BB]") +
                     Helper.SecondsToString(time, " ") + "[-]";
    }

    private bool IsHaveFreeSlotInAssault() {
        AssaultData _assaultData = Data.Get<AssaultData>("assaultData");
        // True while the assault still has room for another march.
        if (_assaultData.CurrentMarches < _assaultData.MaxMarches) {
            return true;
        }

        return false;
    }

    private void AssaultJoinResponseHandler() {
        PanelManager.Close(this);
    }

    private void AssaultUpdateHandler(AssaultData v) {
        // Events for other assaults are ignored. Once this one is executed, the panel steps back.
        if (_assaultData == null || _assaultData.Id != v.Id) {
            return;
        }

        _assaultData.Update(v);
        if (_assaultData.Status == AssaultStatus.Executed) {
            PanelManager.Back();
        }
    }

    private void AssaultAddHandler(List<AssaultData> v) {
        // Unsubscribes before scanning, so only the first AssaultAdd after a create is handled. If
        // none of its assaults was created by this user, nothing opens.
        CoreBase.Game.AssaultManager.AssaultAdd -=
            AssaultAddHandler;

        for (int i = 0; i < v.Count; i++) {
            if (v[i].UserCreator.Id == CoreBase.Game.User.Id) {               
                PanelManager.CloseAll();
                PanelManager.OpenAssaultInfo(v[i]);
                break;
            }
        }
    }

    private void AssaultDeleteHandler(string v) {
        // Closes the panel when the assault it is attached to is deleted.
        if (_assaultData != null && _assaultData.Id == v) {
            PanelManager.Close(this);
        }
    }
}
