/*
 * Lists the reinforcements stationed in a city, or the defenders of a world wonder, as sorted rows
 * in a scroll below a summary control, with a placeholder when there are none. The constructor
 * flags pick the mode: wonder mode requests defenders from the server and rebuilds when the reply
 * arrives, while city mode reads the city's defence marches, filtered to assault teams or ordinary
 * reinforcements, and rebuilds on defence or building changes. Each rebuild feeds every row's unit
 * count into the summary, which is why the change handlers reset the summary first. Row clicks are
 * forwarded through Clicked.
 */
using System.Collections.Generic;
using Data;
using UnityEngine;
using Object = System.Object;

public class EmbassyClassListContent : DynamicControl
{
    protected Scroll _scroll;
    private DynamicControl _noBlock;
    private DynamicControl _content;
    protected readonly bool _showAssaultTeams;
    protected readonly bool _isWorldWonderPanel;
    private DynamicControl _commonUnits;
    private DynamicControl _block;

    /// <summary>
    /// Maximum reinforcement count taken from the embassy level bonus; keeps its previous value, 0
    /// at start, when no embassy, level or bonus is found.
    /// </summary>
    private int _embassyCapacity;

    public EmbassyClassListContent(bool showAssaultTeams = false, bool isWorldWonderPanel = false) : base(null)
    {
        _showAssaultTeams = showAssaultTeams;
        _isWorldWonderPanel = isWorldWonderPanel;
    }

    public event ParameterHandler<ReinforceData> Clicked;

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        AddTopBorder();

        // Capacity is read before the summary and rows exist, because AddDefence passes it to the
        // reinforcement summary.
        UpdateCapacity();

        AddSpacingBeforeCapacity();
        // Wonder mode uses a resolved summary with spy and battle counts and a click handler;
        // otherwise the summary type follows _showAssaultTeams, with a caption to match.
        if (_isWorldWonderPanel)
        {
            _commonUnits = IoCSetup.Resolve<WonderCommonUnitsContent>();
            (_commonUnits as WonderCommonUnitsContent).ItemClicked += CommonUnitsItemClickHandler;
        }
        else
        {
            var caption = _showAssaultTeams
                ? Language.Embassy_Dialog.TotalForcesReadyForOnslaught
                : Language.Embassy_Dialog.TotalNumberOfForcesInReinforcements;
            _commonUnits = _showAssaultTeams
                ? (DynamicControl) new AssaultUnitsContent(null, caption)
                : new ReinforcementUnitsContent(null, caption);
        }
        AddChild(_commonUnits);
        // _block is kept as the anchor at which ToggleCommonUnits re-adds the wonder summary after
        // removing it.
        AddChild(_block = new SpacingControl(0, 1));
        _scroll = AddChild<Scroll>();

        AddAfterScrollSpacing();

        _noBlock = AddChild(new NoBlock(Language.Embassy_Dialog.NoReinforcements), this);
        _noBlock.IsFlexibleHeight = true;
        _noBlock.Visible = false;

        if (_isWorldWonderPanel)
        {
            LoadDefences();
            CoreBase.Server.Alliance.WonderDefendersUpdate += DefendersUpdateHandler;
        }
        else
        {
            UpdateData();

            CoreBase.Game.MarchManager.DefenceChanged += DefenceChangedHandler;
            CoreBase.Game.BuildingManager.Changed += BuildingChanged;
        }
    }

    protected void UpdateCapacity()
    {
        // Only the first embassy returned for the city is read.
        var embassy = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Embassy, Data.CityId);
        if (embassy.Count > 0)
        {
            var embassyLevel = embassy[0].CurrentLevelBuilding;
            if (embassyLevel != null)
            {
                var bonuses = embassyLevel.Bonuses;
                if (bonuses.ContainsKey(DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements))
                {
                    _embassyCapacity =
                        (int) bonuses[DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements];
                }
            }
        }
    }

    protected virtual void AddTopBorder()
    {
    }

    protected virtual void AddStartBlocksToScroll()
    {
    }

    protected virtual void AddAfterScrollSpacing()
    {
        AddChild(new VBorderSpacingControl(11), -1);
    }

    protected virtual void AddSpacingBeforeCapacity()
    {
        AddChild(new SpacingControl(0, 15));
    }

    private void DefendersUpdateHandler()
    {
        LoadDefences();
    }

    private void LoadDefences()
    {
        // Attaches the reply handler before sending the request; DefendersRecieve detaches it when
        // a reply arrives.
        CoreBase.Server.Alliance.WonderDefendersListRecieve += DefendersRecieve;
        CoreBase.Server.Alliance.RequestWonderDefenders();
    }


    private void DefendersRecieve(ReinforceEventData reinforce)
    {
        CoreBase.Server.Alliance.WonderDefendersListRecieve -= DefendersRecieve;
        // A reply that arrives while Data is null is dropped; the handler has already been
        // detached at this point.
        if (Data == null)
            return;
        Data.Set("reinforce", reinforce);
        // UpdateData runs first because ToggleCommonUnits may recreate the summary, and the counts
        // are then written into whichever summary now exists.
        UpdateData();
        PrepareCommonUnitsData();

        if (_commonUnits != null)
            _commonUnits.Update();
    }

    private void PrepareCommonUnitsData()
    {
        var battleUnitsCount = 0;
        var spyUnitsCount = 0;
        // Adds each unit's Survived count to the spy total when its dictionary type is Spy and to
        // the battle total otherwise, e.g. two entries with 40 and 300 survivors, the first a spy
        // type, give 40 spies and 300 battle units.
        foreach (var unit in Data.Get<ReinforceEventData>("reinforce").LeaderAllDefence.Units.List)
        {
            if (CoreBase.Game.Dictionary.Units[unit.Id].Type == Braredex.Vikings.Server.API.Dictionary.UnitType.Spy)
                spyUnitsCount += unit.Survived;
            else
                battleUnitsCount += unit.Survived;
        }

        if (_commonUnits != null)
        {
            (_commonUnits as WonderCommonUnitsContent).SpyUnitsCount = Helper.FormatNumberWithSeparator(spyUnitsCount);
            (_commonUnits as WonderCommonUnitsContent).BattleUnitsCount =
                Helper.FormatNumberWithSeparator(battleUnitsCount);
        }
    }

    public override void Clean()
    {
        base.Clean();
        // Detaches the defender reply handler in case a request is still outstanding when the
        // control is cleaned.
        CoreBase.Server.Alliance.WonderDefendersListRecieve -= DefendersRecieve;
        if (_noBlock != null)
            _noBlock.Clean();
        _noBlock = null;
        if (_isWorldWonderPanel)
        {
            CoreBase.Server.Alliance.WonderDefendersUpdate -= DefendersUpdateHandler;
            if (_commonUnits != null)
                (_commonUnits as WonderCommonUnitsContent).ItemClicked -= CommonUnitsItemClickHandler;
        }
        else
        {
            CoreBase.Game.MarchManager.DefenceChanged -= DefenceChangedHandler;
            CoreBase.Game.BuildingManager.Changed -= BuildingChanged;
        }
    }

    /// <summary>
    /// A building change can alter the embassy level and so its bonus, so capacity is re-read and
    /// the summary count reset before the rows are rebuilt.
    /// </summary>
    private void BuildingChanged(UpdateTypes v1, int v2, List<string> v3)
    {
        UpdateCapacity();
        if (!_isWorldWonderPanel)
        {
            if (_showAssaultTeams)
            {
                (_commonUnits as AssaultUnitsContent).ResetCount();
            }
            else
            {
                (_commonUnits as ReinforcementUnitsContent).ResetCount();
            }
        }

        UpdateData();
    }

    private void UpdateData()
    {
        // Locks updates for the whole rebuild; LockUpdate(false) stays the final step after all
        // visibility changes.
        LockUpdate(true);
        _scroll.CleanChilds();

        // Subclasses can put fixed blocks at the top of the scroll here, ahead of the sorted rows.
        AddStartBlocksToScroll();

        var city = Data.City;
        var defences = new List<ReinforceData>();
        if (_isWorldWonderPanel)
        {
            // Wonder mode takes the list from the stored server reply, so it depends on
            // DefendersRecieve having stored "reinforce" first.
            defences = Data.Get<ReinforceEventData>("reinforce").List;
        }
        else
        {
            foreach (var defence in city.DefenceMarch)
            {
                // Keeps only marches whose IsAssaultTeam matches the mode, e.g. an assault list
                // skips ordinary reinforcements.
                if (_showAssaultTeams != defence.Value.IsAssaultTeam) continue;
                defences.Add(defence.Value);
            }
        }

        // Entries without a user come first; the rest run from highest to lowest power. Equal
        // power returns 0, so ties compare as equal.
        defences.Sort((a, b) =>
        {
            if (a.User == null && b.User == null)
                return 0;

            if (a.User == null)
                return -1;

            if (b.User == null)
                return 1;

            return b.User.PowerTotal > a.User.PowerTotal ? 1 : b.User.PowerTotal < a.User.PowerTotal ? -1 : 0;
        });
        for (var i = 0; i < defences.Count; ++i)
        {
            AddDefence(defences[i]);
        }

        // City mode hides the summary when the list is empty; wonder mode instead removes or
        // recreates it through ToggleCommonUnits.
        if (!_isWorldWonderPanel)
            _commonUnits.Visible = defences.Count != 0;
        _scroll.Visible = defences.Count != 0;
        _noBlock.Visible = defences.Count == 0;
        if (_isWorldWonderPanel)
            ToggleCommonUnits(defences.Count == 0);
        LockUpdate(false);
    }

    private void ToggleCommonUnits(bool hide)
    {
        // Hiding detaches the click handler, cleans the summary and drops it; showing resolves a
        // new one, adds it at _block and reattaches the handler, and does nothing if one already
        // exists.
        if (hide)
        {
            if (_commonUnits != null)
            {
                (_commonUnits as WonderCommonUnitsContent).ItemClicked -= CommonUnitsItemClickHandler;
                _commonUnits.Clean();
                _commonUnits = null;
            }
        }
        else
        {
            if (_commonUnits == null)
            {
                _commonUnits = IoCSetup.Resolve<WonderCommonUnitsContent>();
                AddChild(_commonUnits, _block);
                (_commonUnits as WonderCommonUnitsContent).ItemClicked += CommonUnitsItemClickHandler;
            }
        }
    }

    private void AddDefence(ReinforceData defence)
    {
        // City mode adds this row's surviving units to the summary total; the reinforcement
        // summary also receives the capacity for its ratio.
        if (!_isWorldWonderPanel)
        {
            if (_showAssaultTeams)
            {
                (_commonUnits as AssaultUnitsContent).UpdateBlock(defence.SurvivedUnitCount);
            }
            else
            {
                (_commonUnits as ReinforcementUnitsContent).UpdateBlock(defence.SurvivedUnitCount, _embassyCapacity);
            }
        }

        // Each row gets its own click subscription, which ClickedHandler forwards to this list's
        // Clicked event.
        var item = IoCSetup.Resolve<EmbassyClassListItem>(defence, _isWorldWonderPanel);
        item.Clicked += ClickedHandler;
        _scroll.AddChild(item);
    }

    private void ClickedHandler(ReinforceData reinforce)
    {
        if (Clicked != null)
            Clicked(reinforce);
    }

    /// <summary>
    /// Resets the summary before UpdateData, whose AddDefence calls would otherwise add onto the
    /// old total.
    /// </summary>
    private void DefenceChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        if (!_isWorldWonderPanel)
        {
            if (_showAssaultTeams)
            {
                (_commonUnits as AssaultUnitsContent).ResetCount();
            }
            else
            {
                (_commonUnits as ReinforcementUnitsContent).ResetCount();
            }
        }

        UpdateData();

        if (_scroll != null)
            _scroll.Update();
    }

    private void CommonUnitsItemClickHandler()
    {
        // Does nothing until a defender reply has been stored; otherwise opens details for the
        // leader's combined defence.
        if (Data == null || Data.Get<ReinforceEventData>("reinforce") == null)
            return;
        PanelManager.OpenEmbassyReinforceDetails(Data.Get<ReinforceEventData>("reinforce").LeaderAllDefence, false,
            false, false);
    }
}
