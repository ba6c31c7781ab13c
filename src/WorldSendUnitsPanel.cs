/*
 * Lets the player pick how many of each city unit to send on the march type given in panel data,
 * then sends the march to the server. CreateControls builds the background, the hero block, a
 * scroll of WorldSendUnitItem rows filtered by march type, and an info block whose ChooseAll,
 * UnselectAll and Send events drive selection and sending. Each row change recomputes counts,
 * capacity and march time, and above the march limit it spreads the remaining limit over the other
 * rows. Sending passes a chain of checks and alerts, then closes the panels when the server
 * reports the end or the march queue updates. When city units change, the rows are rebuilt and
 * earlier selections are restored.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;
using UnityEngine;
using Data;

public class WorldSendUnitsPanel : CaptionPanel
{
    /// <summary>
    /// Per-unit selected counts saved by RemoveUnits so that AddUnits can restore them. AddUnits
    /// sets it to null once it has used it, so it only carries data between those two calls.
    /// </summary>
    private Dictionary<UnitId, int> _previousSelection 
        = new Dictionary<UnitId, int>();
    protected WorldSendBlock _info;
    protected Scroll _scroll;
    protected DynamicControl _bg;
    protected WorldSendHeroBlock _hero;
    protected bool _sendHero;
    protected MarchType _marchType;
    protected WorldLocationData _location;
    /// <summary>
    /// Re-entrancy guard for AdjustSelectedUnitsToMaxMarchCapacity. It is set while that method
    /// applies new selections and cleared on each of its exits.
    /// </summary>
    protected bool AdjustSelectedUnitsInProgress;
    /// <summary>
    /// Counts ThumbPressChanged(false) events not yet matched by a true event. The scroll may move
    /// only while this is zero.
    /// </summary>
    private int _rolloverCounter;
    private IWorldSendUnitsPanelHelper _helper;

    public WorldSendUnitsPanel()
    {
    }

    /// <summary>
    /// Virtual hook so subclasses can change the gap above the unit rows.
    /// </summary>
    protected virtual void AddSpacingBeforeUnits()
    {
        _bg.AddChild(new VBorderSpacingControl(5));
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _marchType = Data.Get<MarchType>("marchType");

        SetCaption();

        _helper = IoCSetup.Resolve<IWorldSendUnitsPanelHelper>();

        DontCleanPanel = true;
        _location = Data.WorldLocation;

        _bg = _helper.AddBackground(this);
        // _bg and _scroll must exist before the helper hooks run, because AddHeroBlock asks the
        // helper to choose between them as the hero block's parent.
        _scroll = new Scroll();
        _helper.AddHeroBlockToBackground(this);
        _bg.AddChild(_scroll);
        _helper.AddScrollTopBorder(_scroll);
        AddSpacingBeforeUnits();
        AddUnits();
        // The onslaught kinds get the assault info block; every other type resolves WorldSendBlock
        // with the march type.
        if (_marchType == MarchType.ONSLAUGHT ||
            _marchType == MarchType.MONSTER_ONSLAUGHT ||
            _marchType == MarchType.EASYBEER)
        {
            _info = IoCSetup.Resolve<WorldSendAssaultBlock>();
        }
        else
        {
            _info = IoCSetup.Resolve<WorldSendBlock>(_marchType);
        }
        _info.ChooseAll += ChooseAllHandler;
        _info.UnselectAll += UnselectAllHandler;
        _info.Send += SendHandler;
        _bg.AddChild(_info);
        // Starts with nothing selected: zero count and capacities, against the total of units
        // eligible for this march type.
        _info.UpdateCounters(0, 0, GetTotalUnitsCount(), 0);
        _helper.AddBottomBorder(_bg);

        // Removed again in Clean; any change to the city's units rebuilds the rows.
        CoreBase.Game.UnitsManager.Changed += UnitsChangedHandler;
    }

    public override void Clean()
    {
        base.Clean();

        // SendMarsh adds this handler only for reinforcement, and it removes itself on the first
        // queue event. Removing it here covers a panel that is cleaned before that event arrives.
        CoreBase.Game.MarchManager.QueueChanged -= this.QueueChangeHandler;
        CoreBase.Game.UnitsManager.Changed -= UnitsChangedHandler;

        if (_hero != null)
        {
            _hero.Clean();
        }
        if (_info != null)
        {
            _info.Clean();
        }
        if (_scroll != null)
        {
            _scroll.Clean();
        }
        if (_previousSelection != null)
        {
            // Nulling it also stops a later AddUnits from restoring stale selections.
            _previousSelection.Clear();
            _previousSelection = null;
        }
    }

    protected void UnitsChangedHandler(UpdateTypes type, int cityId, List<UnitId> list)
    {
        // RemoveUnits saves each row's selection before it clears the scroll, and AddUnits
        // reapplies it to units still present. After that the scroll position is reset to zero.
        RemoveUnits();
        AddUnits();
        _scroll.ResetPosition(Vector2.zero);
        _scroll.Update();
    }

    /// <summary>
    /// March types not listed here, such as RAID, keep the caption left by the base class.
    /// </summary>
    private void SetCaption()
    {
        switch (_marchType)
        {
            case MarchType.ATTACK:
                this.Caption = Language.Attack_Dialog.Win_Name;
                break;

            case MarchType.ESPIONAGE:
                this.Caption = Language.Attack_Dialog.Win_Name_Espionage;
                break;

            case MarchType.REINFORCEMENT:
                this.Caption = Language.Common.Reinforcement;
                break;

            case MarchType.ONSLAUGHT:
            case MarchType.MONSTER_ONSLAUGHT:
            case MarchType.EASYBEER:
                this.Caption = Language.OnslaughtMoreDetailed_Dialog.Win_Name;
                break;
        }
    }

    /// <summary>
    /// Replaces any existing hero block, unsubscribing and cleaning the old one first so that
    /// repeated calls do not stack handlers. _sendHero starts from the new block's SendHero value.
    /// </summary>
    public void AddHeroBlock()
    {
        if (_hero != null)
        {
            _hero.Changed -= SendHeroChanged;
            _hero.Clean();
            _hero = null;
        }
        _hero = IoCSetup.Resolve<WorldSendHeroBlock>();
        _sendHero = _hero.SendHero;
        _hero.Changed += SendHeroChanged;
        _helper.GetParentForHeroBlock(_scroll, _bg).AddChild(_hero);
        _helper.AddHeroSeparator(_scroll);
    }

    private void AddUnits()
    {
        // Called on every rebuild, because RemoveUnits clears all scroll children, including any
        // hero block or separators placed in the scroll.
        _helper.AddHeroBlockToScroll(this);
        _helper.AddScrollSpacing(_scroll);
        var city = CoreBase.Game.User.GetCity(Data.CityId);
        // Walks the dictionary's units rather than the city's, so rows follow dictionary order and
        // units the city does not have are skipped.
        foreach (var unitInfo in CoreBase.Game.Dictionary.Units)
        {
            Data.UnitData data;
            if (!city.Units.TryGetValue(unitInfo.Key, out data))
            {
                continue;
            }

            // ATTACK shows only ATTACK-class units, and ESPIONAGE shows only SPY-class units.
            if ( _marchType == MarchType.ATTACK 
              && data.Unit.Class != UnitClass.ATTACK)
            {
                continue;
            }
            if (_marchType == MarchType.ESPIONAGE 
              && data.Unit.Class != UnitClass.SPY)
            {
                continue;
            }
            // The onslaught kinds and RAID also accept only ATTACK-class units. REINFORCEMENT and
            // other types show every unit the city has.
            if (( _marchType == MarchType.ONSLAUGHT 
              || _marchType == MarchType.MONSTER_ONSLAUGHT 
              || _marchType == MarchType.EASYBEER 
              || _marchType == MarchType.RAID)
                && data.Unit.Class != UnitClass.ATTACK)
            {
                continue;
            }

            var item = IoCSetup.Resolve<WorldSendUnitItem>(data, true, _sendHero);
            // Row changes feed UnitChangedHandler (counters, march time, limit), and thumb presses
            // feed ScrollAllowHandler.
            item.Changed += UnitChangedHandler;
            item.ThumbPressChanged += ScrollAllowHandler;
            _scroll.AddChild(item);
            _helper.AddUnitSeparator(_scroll);

            if (_previousSelection == null)
            {
                continue;
            }
            if (_previousSelection.ContainsKey(unitInfo.Key))
            {
                // Restores the count this unit had before the rebuild. A unit that is new since
                // then starts unselected.
                item.SelectUnits(_previousSelection[unitInfo.Key]);
            }
        }
        if (_previousSelection != null)
        {
            _previousSelection.Clear();
            _previousSelection = null;
        }
    }

    private void RemoveUnits()
    {
        if (_scroll == null)
        {
            return;
        }
        // A fresh map on each call. Rows sharing a unit id overwrite each other, so the last one
        // wins.
        _previousSelection = new Dictionary<UnitId, int>();
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var child = _scroll.GetChild(i);
            var unitItem = child as WorldSendUnitItem;
            if (unitItem == null)
            {
                continue;
            }
            // The row's slider press and keyboard coroutine are ended before CleanChilds removes
            // the row.
            unitItem.Slider.ThumbPressEnd();
            unitItem.StopKeyboardVisibleCoroutine();
            if (_previousSelection.ContainsKey(unitItem.Unit.Id))
            {
                _previousSelection[unitItem.Unit.Id] = unitItem.SelectedCount;
            }
            else
            {
                _previousSelection.Add(unitItem.Unit.Id, unitItem.SelectedCount);
            }
        }
        _scroll.CleanChilds();
    }

    private void UnselectAllHandler()
    {
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var child = _scroll.GetChild(i);
            var unitItem = child as WorldSendUnitItem;
            if (unitItem == null)
            {
                continue;
            }
            unitItem.UnselectAll();
        }
    }

    /// <summary>
    /// Counts from the city's units, not from the rows, and filters only for ATTACK and ESPIONAGE;
    /// for other types every unit counts. For example, an ATTACK with 50 attack-class units and 10
    /// spies gives 50.
    /// </summary>
    private int GetTotalUnitsCount()
    {
        int count = 0;
        var city = CoreBase.Game.User.GetCity(Data.CityId);
        foreach (var unitData in city.Units)
        {
            if (_marchType == MarchType.ATTACK
                && unitData.Value.Unit.Class != UnitClass.ATTACK)
            {
                continue;
            }
            if (_marchType == MarchType.ESPIONAGE
                && unitData.Value.Unit.Class != UnitClass.SPY)
            {
                continue;
            }
            count += unitData.Value.Count;
        }
        return count;
    }

    /// <summary>
    /// Sums the selections of the unit rows only; the hero block, separators and spacing are
    /// skipped by the type test.
    /// </summary>
    private int GetSelectedUnitsCount()
    {
        int count = 0;
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var child = _scroll.GetChild(i);
            var unitItem = child as WorldSendUnitItem;
            if (unitItem == null)
            {
                continue;
            }
            count += unitItem.SelectedCount;
        }
        return count;
    }

    /// <summary>
    /// Sums each row's SelectedCapacity; the method below does the same with the capacity that
    /// excludes the competition bonus.
    /// </summary>
    private int GetSelectedUnitsCapacity()
    {
        int capacity = 0;
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var child = _scroll.GetChild(i);
            var unitItem = child as WorldSendUnitItem;
            if (unitItem == null)
            {
                continue;
            }
            capacity += unitItem.SelectedCapacity;
        }
        return capacity;
    }

    private int GetSelectedUnitsCapacityWithoutCompetitionBonuse()
    {
        int capacity = 0;
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var child = _scroll.GetChild(i);
            var unitItem = child as WorldSendUnitItem;
            if (unitItem == null)
            {
                continue;
            }
            capacity += unitItem.SelectedCapacityWithoutCompetitionBonuse;
        }
        return capacity;
    }

    /// <summary>
    /// Pushes the current hero choice into every row and has it recount, so row values that depend
    /// on the hero stay in step with the hero block.
    /// </summary>
    private void UpdateBonus()
    {
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var child = _scroll.GetChild(i);
            var unitItem = child as WorldSendUnitItem;
            if (unitItem == null)
            {
                continue;
            }
            unitItem.IsHeroSelected = _sendHero;
            unitItem.UpdateCount();
        }
    }

    private void ChooseAllHandler()
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        ChooseMaxUnits();
    }

    /// <summary>
    /// Fills every eligible row up to the march limit, sharing the limit evenly and topping up with
    /// the remainder. A unit with fewer than the current share is sent in full, and the rest is
    /// shared again among the others. Example: limit 100 with A=10, B=60, C=80 gives a share of
    /// 100/3=33, so A is taken whole and 90 is left; 90/2=45 gives B=45 and C=45, for 100 in total.
    /// </summary>
    private void ChooseMaxUnits()
    {
        int maxCount = GetMaxMarchUnit(Data.CityId);
        int totalCount = 0;
        var city = CoreBase.Game.User.GetCity(Data.CityId);
        var availableUnits = new Dictionary<UnitId, int>();
        var selectedUnits = new Dictionary<UnitId, int>();
        foreach(var unitData in city.Units)
        {
            // This filter differs from AddUnits: ATTACK, ONSLAUGHT and MONSTER_ONSLAUGHT take
            // ATTACK-class units, ESPIONAGE takes SPY-class units, and other types take every
            // unit. Unit ids without a row are ignored when the selection is applied.
            if ((_marchType == MarchType.ATTACK || _marchType == MarchType.ONSLAUGHT ||  _marchType == MarchType.MONSTER_ONSLAUGHT)
                && unitData.Value.Unit.Class != UnitClass.ATTACK)
            {
                continue;
            }
            if (_marchType == MarchType.ESPIONAGE
                && unitData.Value.Unit.Class != UnitClass.SPY)
            {
                continue;
            }
            availableUnits[unitData.Key] = unitData.Value.Count;
            totalCount += unitData.Value.Count;
            selectedUnits[unitData.Key] = unitData.Value.Count;
        }
        // At or under the limit, every unit is selected at its full count.
        if (totalCount > maxCount)
        {
            totalCount = maxCount;
            bool foundWeak = false;
            do
            {
                foundWeak = false;
                // Integer share of what is left. Units removed as weak keep their full count in
                // selectedUnits.
                int minForUnit = totalCount / availableUnits.Count;
                var units = new List<UnitId>(availableUnits.Keys);
                for (int i = 0; i < units.Count; i++)
                {
                    UnitId unit = units[i];
                    if (availableUnits[unit] < minForUnit)
                    {
                        availableUnits.Remove(unit);
                        // Their full count is spent from the budget, so the next pass shares less
                        // among fewer units.
                        totalCount -= selectedUnits[unit];
                        foundWeak = true;
                    }
                }
                if (!foundWeak)
                {
                    for (int i = 0; i < units.Count; i++)
                    {
                        selectedUnits[units[i]] = minForUnit;
                        totalCount -= minForUnit;
                    }
                }
            } while (foundWeak);
            // The integer division leaves a remainder smaller than the unit count; one pass adds
            // at most 1 to each unit that has stock left. Example: limit 101 with two units of 70
            // each gives 50 each, then the first gets 51.
            if (totalCount > 0)
            {
                var units = new List<UnitId>(availableUnits.Keys);
                for (int i = 0; i < units.Count; i++)
                {
                    UnitId unit = units[i];
                    if (totalCount > 0 
                        && availableUnits[unit] > selectedUnits[unit])
                    {
                        selectedUnits[unit] += 1;
                        totalCount--;
                    }
                }
            }
        }
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var child = _scroll.GetChild(i);
            var unitItem = child as WorldSendUnitItem;
            if (unitItem == null)
            {
                continue;
            }
            if (!selectedUnits.ContainsKey(unitItem.Unit.Id))
            {
                continue;
            }
            unitItem.SelectUnits(selectedUnits[unitItem.Unit.Id]);
        }
    }

    /// <summary>
    /// Keeps the row the player just changed (ignoreId) as set and cuts the other rows to fit what
    /// remains of the limit, using the same share-and-remainder scheme as ChooseMaxUnits. Example:
    /// limit 100, A set to 70, B=40, C=5 leaves 30; the share 15 takes C whole at 5, and B gets the
    /// last 25.
    /// </summary>
    private void AdjustSelectedUnitsToMaxMarchCapacity(UnitId ignoreId)
    {
        if (AdjustSelectedUnitsInProgress)
        {
            return;
        }
        AdjustSelectedUnitsInProgress = true;
        var city = CoreBase.Game.User.GetCity(Data.CityId);
        int maxCount = GetMaxMarchUnit(Data.CityId);
        int totalCount = 0;
        var units = new Dictionary<UnitId, int>();
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var child = _scroll.GetChild(i);
            var unitItem = child as WorldSendUnitItem;
            if (unitItem == null)
            {
                continue;
            }
            if (unitItem.Unit.Id == ignoreId)
            {
                // The changed row's count comes off the budget and is not itself adjusted.
                maxCount -= unitItem.SelectedCount;
                continue;
            }
            units[unitItem.Unit.Id] = unitItem.SelectedCount;
            totalCount += unitItem.SelectedCount;
        }
        // Does nothing when the changed row alone uses the whole limit or when the other rows
        // already fit. The flag must be cleared on this path too, or later adjustments would be
        // skipped.
        if (maxCount < 1 || maxCount >= totalCount)
        {
            AdjustSelectedUnitsInProgress = false;
            return;
        }
        bool foundWeak = false;
        do
        {
            foundWeak = false;
            // Rows with zero selected count as weak whenever the share is positive, so they drop
            // out at no cost.
            int minForUnit = maxCount / units.Count;
            var keys = new List<UnitId>(units.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                UnitId unit = keys[i];
                if (units[unit] < minForUnit)
                {
                    maxCount -= units[unit];
                    foundWeak = true;
                    units.Remove(unit);
                }
            }
            if (!foundWeak)
            {
                for (int i = 0; i < keys.Count; i++)
                {
                    UnitId unit = keys[i];
                    units[unit] = minForUnit;
                    maxCount -= minForUnit;
                }
            }
        } while (foundWeak);
        if (maxCount > 0)
        {
            var keys = new List<UnitId>(units.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                UnitId unit = keys[i];
                if (maxCount > 0 
                    && city.Units[unit].Count > units[unit])
                {
                    units[unit] += 1;
                    maxCount--;
                }
            }
        }
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var child = _scroll.GetChild(i);
            var unitItem = child as WorldSendUnitItem;
            if (unitItem == null)
            {
                continue;
            }
            if (!units.ContainsKey(unitItem.Unit.Id))
            {
                continue;
            }
            unitItem.SelectUnits(units[unitItem.Unit.Id]);
        }
        AdjustSelectedUnitsInProgress = false;
    }

    private void SendHandler()
    {
        TryToSendMarch();
    }

    /// <summary>
    /// Checks run in order: hero prompt, count limit, no-aggression boost (skipped when force is
    /// set), per-type alerts. The retry paths pass noHeroAlertFlag so the hero prompt is not shown
    /// again.
    /// </summary>
    protected virtual void TryToSendMarch(bool force = false, 
        bool noHeroAlertFlag = false)
    {
        // The prompt appears only when the hero is free and not chosen.
        if (!_hero.HeroBusy 
            && !_sendHero 
            && !noHeroAlertFlag)
        {
            NoHeroSelectedAlert();
            return;
        }
        if (!DoBasicCheck())
        {
            return;
        }
        if (!force && !CheckMyNoAgression())
        {
            return;
        }
        bool spyFlag = false;
        bool warriorFlag = false;
        // Only rows with a non-zero selection go into the march.
        var units = new Dictionary<UnitId, int>();
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var child = _scroll.GetChild(i);
            var unitItem = child as WorldSendUnitItem;
            if (unitItem == null)
            {
                continue;
            }
            if (unitItem.SelectedCount == 0)
            {
                continue;
            }
            units[unitItem.Unit.Id] = unitItem.SelectedCount;
            // spyFlag is set by any selected unit of TRAP type, and warriorFlag by any selected
            // unit of another type.
            warriorFlag = warriorFlag ||
                unitItem.Unit.Unit.Type != UnitType.TRAP;
            spyFlag = spyFlag ||
                unitItem.Unit.Unit.Type == UnitType.TRAP;
        }
        if (_marchType == MarchType.ESPIONAGE && !spyFlag)
        {
            PanelManager.OpenAlertDialog(
               Language.Message.Attention,
               Language.Message.ToConductEspionageYouHaveToChooseAtLeastOneSpy,
               PanelManager.Back,
               Language.Common.Close);
            return;
        }
        if (_marchType == MarchType.ATTACK && !warriorFlag)
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.YouHaveToIncludeInTroopAtLeastOneWarrior,
                PanelManager.Back,
                Language.Common.Close);
            return;
        }

        // Attacking a gold location with a capacity under 1 asks for confirmation. Yes sends the
        // same units with the same flags.
        if ( _marchType == MarchType.ATTACK 
          && DataHelper.IsGoldLocation(_location.Data.Type)
          && _info.LastCapacity < 1)
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.SendUnitsInGoldMineWhenLessCapasity,
                () => { SendMarsh(units, force, noHeroAlertFlag); },
                Language.Common.Yes,
                PanelManager.Back,
                Language.Common.Noo);
            return;
        }

        if (_marchType == MarchType.REINFORCEMENT && !spyFlag && !warriorFlag)
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.YouHaveToIncludeInTroopAtLeastOneWarrior,
                PanelManager.Back,
                Language.Common.Close);
            return;
        }
        SendMarsh(units, force, noHeroAlertFlag);
    }

    /// <summary>
    /// The last argument is the hero's FantomId when FantomAvailable, and 0 otherwise.
    /// Reinforcement waits for a march-queue change; other unforced sends wait for the server's
    /// Waiting event; a forced send closes all panels at once.
    /// </summary>
    protected virtual void SendMarsh(Dictionary<UnitId, int> units, 
        bool force = false, bool noHeroAlertFlag = false)
    {
        CoreBase.Server.March.Send(Data.CityId, _marchType,
            Data.WorldLocationPoint, units, _sendHero, force,
                CoreBase.Game.User.CurrentCity.Hero.FantomAvailable()
                    ? CoreBase.Game.User.CurrentCity.Hero.FantomId
                    : 0);
        if (_marchType == MarchType.REINFORCEMENT)
        {
            CoreBase.Game.MarchManager.QueueChanged 
                += QueueChangeHandler;
        }
        else if (!force)
        {
            Server.BasePlugin.Waiting += WaitSendHandler;
        }
        SoundManager.Instance.PlaySoundByName("click_base");

        if (force)
        {
            PanelManager.CloseAll();
        }
    }

    protected void NoHeroSelectedAlert()
    {
        PanelManager.OpenAlertDialog(
            Language.Message.Attention,
            Language.Message.TroopLedByHeroGetsAdditionalBonusesToCharacteristicsYouWantToSendHeroOnThisMarch,
            action1: () =>
            {
                // Both answers store the choice in the hero block, close the alert, and retry with
                // noHeroAlertFlag so that this prompt is not shown again.
                this._sendHero = true; ;
                this._hero.SendHero = this._sendHero;
                PanelManager.Back();
                TryToSendMarch(false, true);
            },
            text1: Language.Common.Yes,
            action2: () =>
            {
                this._sendHero = false;
                this._hero.SendHero = this._sendHero;
                PanelManager.Back();
                TryToSendMarch(false, true);
            },
            text2: Language.Common.Noo);
    }

    protected bool DoBasicCheck()
    {
        // Zero selected always fails. Otherwise a count equal to the limit passes; for example,
        // with a limit of 100, 100 passes and 101 shows the limit alert.
        if (_info.LastCount == 0)
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                String.Format(Language.Message.YouHaveToChooseAtLeast1Warrior),
                PanelManager.Back,
                Language.Common.Close);
            return false;
        }
        int maxUnits = GetMaxMarchUnit(Data.CityId);
        if (_info.LastCount <= maxUnits)
        {
            return true;
        }
        ShowNoMoreThanWarriorsAlert(maxUnits);
        return false;
    }

    protected virtual void ShowNoMoreThanWarriorsAlert(int maxUnits)
    {
        string message;
        // ATTACK, REINFORCEMENT and ESPIONAGE use the general limit message; every other type uses
        // an entry from the warnings table.
        if (_marchType == MarchType.ATTACK
                   || _marchType == MarchType.REINFORCEMENT
                   || _marchType == MarchType.ESPIONAGE)
        {
            message =
            String.Format(Language.Message.YouCanSendNoMoreThanWarriors,
                _helper.FormatUnitsNumber(Helper.FormatNumberWithSeparator(maxUnits)));
        }
        else
        {
            message =
            String.Format(Language.Message.Warnings[(int)UserWarning.NoToMuchUnitsForBoss - 1000],
                _helper.FormatUnitsNumber(Helper.FormatNumberWithSeparator(maxUnits)));
        }
        PanelManager.OpenAlertDialog(
            Language.Message.Attention,
            message,
            PanelManager.Back,
            Language.Common.Close);
    }

    protected bool CheckMyNoAgression()
    {
        // A location with no user passes, except for MONSTER_ONSLAUGHT, which goes on to the boost
        // check.
        if (Data.WorldLocation.Data.User == null
            && _marchType != MarchType.MONSTER_ONSLAUGHT)
        {
            return true;
        }
        bool isAttack = _marchType == MarchType.ATTACK;
        bool isEspionage = _marchType == MarchType.ESPIONAGE;
        bool isOnslaught = _marchType == MarchType.ONSLAUGHT;
        bool isMonsterOnslaught = _marchType == MarchType.MONSTER_ONSLAUGHT;
        if ( !isAttack 
          && !isEspionage 
          && !isOnslaught
          && !isMonsterOnslaught)
        {
            return true;
        }
        // Only when the player has a NO_AGGRESSION boost and the march is hostile is the send
        // stopped and a confirmation dialog opened.
        bool hasBoost = CoreBase.Game.User.Boosts.ContainsKey(BoostType.NO_AGGRESSION);
        if (!hasBoost)
        {
            return true;
        }
        LocationWithEnemyAlertDialog();
        return false;
    }

    protected void LocationWithEnemyAlertDialog()
    {
        PanelData data = new PanelData();
        data.Set("caption", Language.Message.Attention);
        data.Set("text", Language.Locations_Dialog.InCityRunsPeaceTreatyAttackOrEspionageIsImpossible);
        // Yes retries with force and noHeroAlertFlag set, so both the boost check and the hero
        // prompt are skipped, and SendMarsh then closes all panels right after sending.
        Action yesAction = () =>
        {
            PanelManager.Back();
            TryToSendMarch(true, true);
        };
        Action noAction = PanelManager.Back;
        data.Set("yesAction", yesAction);
        data.Set("yesText", Language.Common.Yes);
        data.Set("noAction", noAction);
        data.Set("noText", Language.Common.Noo);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<DeactivateDefenceDialog>(), data);
    }

    protected virtual void WaitSendHandler(string cmd, CommandWaitingType type, int error)
    {
        // NONE leaves the handler subscribed; the first other event type removes it.
        if (type == CommandWaitingType.NONE)
        {
            return;
        }
        Server.BasePlugin.Waiting -= WaitSendHandler;
        if (type == CommandWaitingType.Error)
        {
            // Error codes outside UserWarning are ignored; only CregIsLocked reopens the dialog
            // that asks to confirm the send despite the boost.
            if (!Enum.IsDefined(typeof(UserWarning), error))
            {
                return;
            }
            if (error == (int)UserWarning.CregIsLocked)
            {
                LocationWithEnemyAlertDialog();
            }
        }
        else if (type == CommandWaitingType.End)
        {
            PanelManager.CloseAll();
        }
    }

    private void QueueChangeHandler(UpdateTypes type, int cityId, List<string> list)
    {
        // One-shot: removes itself on the first queue event but closes the panels only when that
        // event is Updated.
        CoreBase.Game.MarchManager.QueueChanged -= QueueChangeHandler;
        if (type == UpdateTypes.Updated)
        {
            PanelManager.CloseAll();
        }
    }

    private void SendHeroChanged(bool sendHero)
    {
        // Keeps the panel's hero flag in step with the hero block, then refreshes every row's
        // values through UpdateBonus.
        _sendHero = sendHero;
        UpdateBonus();
    }

    protected virtual void UnitChangedHandler(UnitId unitId, int count, int capacity)
    {
        if (_info == null)
        {
            return;
        }

        int capacity1 = GetSelectedUnitsCapacity();
        int capacity2 = GetSelectedUnitsCapacityWithoutCompetitionBonuse();

        var isGoldLocation = DataHelper.IsGoldLocation(_location.Data.Type);

        // For gold locations, capacities are integer-divided by 1000 before FloorToInt, so 2500
        // becomes 2.
        _info.UpdateCounters(GetSelectedUnitsCount(),
            isGoldLocation ? Mathf.FloorToInt(capacity1 / 1000) : capacity1,
            GetTotalUnitsCount(),
            isGoldLocation ? Mathf.FloorToInt(capacity2 / 1000) : capacity2);

        // The march moves at its slowest selected unit, so the minimum speed is kept;
        // float.MaxValue means nothing is selected.
        float speed = float.MaxValue;
        bool trap = false;
        for (int i = 0; i < _scroll.ChildCount; i++)
        {
            var child = _scroll.GetChild(i);
            var unitItem = child as WorldSendUnitItem;
            if (unitItem == null)
            {
                continue;
            }
            if (unitItem.SelectedCount == 0)
            {
                continue;
            }
            if (unitItem.UnitInfo.Type == UnitType.TRAP)
            {
                trap = true;
            }
            if (unitItem.UnitInfo.Speed < speed)
            {
                speed = unitItem.UnitInfo.Speed;
            }
        }
        if (speed == float.MaxValue)
        {
            // With nothing selected the time shows 0, and the limit check below is not needed.
            _info.UpdateTime(0);
            return;
        }
        else
        {
            _info.UpdateTime(DataHelper.CalculateMarchTime(Data.CityId, 
                Data.WorldLocationPoint, 
                speed, 
                _marchType,
                _sendHero ? CoreBase.Game.User.GetCity(Data.CityId).Hero : null, 
                _location.Data.Type, 
                false, 
                trap));
            // Same calculation with one extra false argument, giving the time shown without the
            // competition bonus.
            _info.UpdateTimeWithoutCompetitionBonuse(DataHelper.CalculateMarchTime(Data.CityId,
                Data.WorldLocationPoint,
                speed,
                _marchType,
                _sendHero ? CoreBase.Game.User.GetCity(Data.CityId).Hero : null,
                _location.Data.Type,
                false,
                trap, 
                false));
        }
        int max = this.GetMaxMarchUnit(this.Data.CityId);
        // Runs the limit adjustment only when the rows together exceed the limit, keeping the
        // changed unit as set.
        if (this.GetSelectedUnitsCount() > max)
        {
            this.AdjustSelectedUnitsToMaxMarchCapacity(unitId);
        }
    }

    private void ScrollAllowHandler(bool value)
    {
        if (_scroll == null)
        {
            return;
        }
        // Each false adds a hold, and each true releases one. The counter does not go below zero,
        // so an unmatched true leaves it at 0.
        if (!value)
        {
            _rolloverCounter++;
        }
        else
        {
            if (_rolloverCounter > 0)
            {
                _rolloverCounter--;
            }
            else
            {
                _rolloverCounter = 0;
            }
        }
        _scroll.AllowScroll = _rolloverCounter == 0;
    }

    /// <summary>
    /// Virtual so that subclasses can change the limit used by ChooseMaxUnits, the adjustment,
    /// DoBasicCheck and UnitChangedHandler.
    /// </summary>
    protected virtual int GetMaxMarchUnit(int CityId)
    {
        return DataHelper.GetMaxMarchUnit(_marchType, CityId);
    }
}
