/*
 * Research screens. ResearchBonusBlock and the abstract ResearchBonusItem show a research's bonus
 * at the user's level against the next and maximum levels. ResearchContent drives navigation from
 * the class list to one class's tree and on to a single research. The bonus block rebuilds its
 * items whenever buildings or research change. Each item turns dictionary level data into
 * color-tagged text and scroll-bar fractions. ResearchContent holds at most one list, tree and
 * item, hides the tabs while deeper than the list, and reports queue activity through its progress
 * events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Bonus panel for one research; subclasses supply the prefab and may add spacing between items.
/// </summary>
public class ResearchBonusBlock : BonusBlock
{
    public ResearchBonusBlock(string prefab = null) : base(prefab)
    {
    }

    public virtual void UpdateValues()
    {
        // With no data there is nothing to show, and visibility is left as it was.
        if (Data == null)
        {
            return;
        }

        ResearchType type = Data.ResearchType;
        AllianceResearchType allianceType = Data.AllianceResearchType;
        bool isAllianceResearch = allianceType != AllianceResearchType.None;

        DictionaryInfo.Research research = CoreBase.Game.Dictionary.Research[type];

        // A research missing from the dictionary hides the whole block.
        if (research == null)
        {
            Visible = false;
            return;
        }

        int level = DataHelper.GetUserResearchLevel(type);

        // The block is visible only when FillBonuses accepted the level.
        Visible = FillBonuses(research, level);
    }

    /// <summary>
    /// Both base-class notifications rebuild the values from the dictionary and the user's current
    /// research level.
    /// </summary>
    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();
        UpdateValues();
    }

    protected override void ResearchUpdated()
    {
        base.ResearchUpdated();
        UpdateValues();
    }

    /// <summary>
    /// Returns false, keeping the old children, when a positive level has no dictionary entry;
    /// level 0 passes because items read it as zero. Otherwise it always adds the value row, and
    /// below MaxLevel it also adds experience and power rows. For example, level 3 of 5 gets three
    /// rows, while level 5 of 5 gets only the value row under the Bonuses caption.
    /// </summary>
    private bool FillBonuses(DictionaryInfo.Research research, int level)
    {
        if (level > 0 && !research.Levels.ContainsKey(level))
        {
            return false;
        }

        CleanChilds();

        AddChild<ResearchBonusItem>(IoCSetup.Resolve<ResearchBonusItem>(research, level, ResearchBonusType.Value));

        if (level != research.MaxLevel)
        {
            Caption = Language.Researches_Dialog.RewardForImprove;

            AddSpacing();
            AddChild<ResearchBonusItem>(IoCSetup.Resolve<ResearchBonusItem>(research, level, ResearchBonusType.Xp));

            AddSpacing();
            AddChild<ResearchBonusItem>(IoCSetup.Resolve<ResearchBonusItem>(research, level, ResearchBonusType.Power));
        }
        else
        {
            Caption = Language.Researches_Dialog.Bonuses;
        }

        // The parent lays out again, because the number of children may have changed.
        Parent.Update();

        return true;
    }

    /// <summary>
    /// Empty hook where derived blocks insert spacing between bonus rows.
    /// </summary>
    protected virtual void AddSpacing()
    {
    }
}

/// <summary>
/// One bonus row for a research at a given level; derived classes pick the sign and color tag used
/// for plus-marked values.
/// </summary>
public abstract class ResearchBonusItem : BonusBlockItem
{
    private readonly DictionaryInfo.Research _research;
    private readonly int _level;
    private readonly ResearchBonusType _bonusType;
    /// <summary>
    /// True at or above MaxLevel; the next value is then read at the same level, so no improvement
    /// shows.
    /// </summary>
    private readonly bool _isMaxed;

    protected abstract string GetPlusSign();
    protected abstract string GetPlusColor();

    protected ResearchBonusItem(DictionaryInfo.Research research, int level, ResearchBonusType bonusType)
    {
        _research = research;
        _level = level;
        _bonusType = bonusType;
        _isMaxed = _research.MaxLevel <= _level;
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        if (_research == null)
        {
            return;
        }

        FillBonus();
    }

    /// <summary>
    /// Builds color-tagged text: the shown value with an optional x and plus sign, a KM suffix for
    /// distances, and for non-General types an improvement part in the improve color. Negative
    /// values give empty text. Example: value 10, next 15, Percentage, needPlus false gives the
    /// formatted 10 in the default color, then " + " and the formatted 5 in the improve color.
    /// </summary>
    protected override string GetStringByValueType(float value, float nextValue, BonusValueType valueType, bool needPlus, bool needX = false)
    {
        if (value < 0)
        {
            return string.Empty;
        }

        string plusSign = needPlus ? GetPlusSign() : string.Empty;
        string plus = nextValue > value ? " + " : " ";
        string multiply = needX ? "x" : string.Empty;

        float improveValue = nextValue - value;

        var result = new StringBuilder();

        result.AppendFormat("[{0}]", needPlus ? GetPlusColor() : _helper.DefaultColor);

        // General types show only the next level's value; the others show the current value
        // followed by the improvement.
        float currentValue = valueType == BonusValueType.General ? nextValue : value;

        result.AppendFormat("{0}{1}{2}", multiply, plusSign, Helper.FormatNumberWithSeparator(currentValue, ",", valueType == BonusValueType.Percentage));

        if (valueType == BonusValueType.Km)
        {
            result.Append("KM");
        }

        result.Append("[-]");

        // The improvement part is skipped when the step or the next value is about zero, as at max
        // level, where next equals current.
        if (valueType != BonusValueType.General && !Mathf.Approximately(improveValue, 0) && !Mathf.Approximately(nextValue, 0))
        {
            result.AppendFormat("[{0}]", _helper.ImproveColor);

            result.AppendFormat(plus + "{0}", Helper.FormatNumberWithSeparator(improveValue, " ", valueType == BonusValueType.Percentage));

            if (valueType == BonusValueType.Km)
            {
                result.Append("KM");
            }

            result.Append("[-]");
        }

        return result.ToString();
    }

    private void FillBonus()
    {
        float currentValue = GetBonusValue(_research, _level);
        // Below max, level+1 must exist in Levels, because GetBonusValue indexes it directly.
        float nextValue = GetBonusValue(_research, _isMaxed ? _level : _level + 1);
        float maxValue = GetBonusValue(_research, _research.MaxLevel);

        FillValues(currentValue, nextValue, maxValue);

        // Value rows lose their scroll bar and text when any level's value is -1 or the research
        // is one of the listed types. The type test does not depend on the entry, so for those
        // types the first entry already ends the loop.
        if (_bonusType == ResearchBonusType.Value)
        {
            foreach (var idAndLevel in _research.Levels)
            {
                if ((int)idAndLevel.Value.Value == -1 || _research.Type == ResearchType.Gold_Withdraw
                    || _research.Type == ResearchType.Military_Recovery || _research.Type == ResearchType.Motivation_Agency
                    || _research.Type == ResearchType.Farm_Security || _research.Type == ResearchType.Improved_Intelligence
                    || _research.Type == ResearchType.Top_Command)
                {
                    IsScrollBar = false;
                    CurrentBonusValue = string.Empty;
                    break;
                }
            }
        }
    }

    private float GetBonusValue(DictionaryInfo.Research research, int level)
    {
        // Level 0 gives 0 without indexing Levels, which FillBonuses does not require to contain
        // level 0.
        if (level == 0)
        {
            return 0;
        }

        switch (_bonusType)
        {
            case ResearchBonusType.Xp:
                return research.Levels[level].Xp;

            case ResearchBonusType.Power:
                return (float)research.Levels[level].Power;

            case ResearchBonusType.Value:
                return (float)research.Levels[level].Value;

            default:
                return (float)research.Levels[level].Value;
        }
    }

    private string GetBonusText()
    {
        switch (_bonusType)
        {
            case ResearchBonusType.Xp:
                return Language.Researches_Dialog.Experience;

            case ResearchBonusType.Power:
                return Language.Researches_Dialog.Power;

            case ResearchBonusType.Value:
                // The localized bonus name is indexed by the research type's integer value.
                return (string)Language.Researches_Dialog.BonusesFromResearches[(int)_research.Type];

            default:
                return "UNKNOWN " + _bonusType;
        }
    }

    private void FillValues(float currentValue, float nextValue, float maxValue)
    {
        // Only the value row gets a scroll bar; experience and power rows show text alone.
        IsScrollBar = _bonusType != ResearchBonusType.Xp && _bonusType != ResearchBonusType.Power;
        BonusText = GetBonusText();

        SetIcon();

        // The default type can be overridden per research: Crafting and Strategist show plain
        // numbers, and the four listed types show KM on their value row and FromSeconds on the
        // other rows.
        BonusValueType valueType = GetBonusValueType(_bonusType);

        if (_research.Type == ResearchType.Crafting || _research.Type == ResearchType.Strategist)
        {
            valueType = BonusValueType.General;
        }

        if (_research.Type == ResearchType.Checkpoint || _research.Type == ResearchType.Exploration_Speed)
        {
            valueType = IsScrollBar ? BonusValueType.Km : BonusValueType.FromSeconds;
        }

        if (_research.Type == ResearchType.Xp_Speed || _research.Type == ResearchType.Troops_Speed)
        {
            valueType = IsScrollBar ? BonusValueType.Km : BonusValueType.FromSeconds;
        }

        // The plus sign and plus color are used only for General values.
        CurrentBonusValue = GetStringByValueType(currentValue, nextValue, valueType, valueType == BonusValueType.General);

        if (!IsScrollBar)
        {
            return;
        }

        // Fractions of the max-level value: current 10, next 15 and max 30 give about 0.33 and
        // 0.5.
        CurrentBonusScrollValue = currentValue / maxValue;
        NextBonusScrollValue = nextValue / maxValue;
    }

    private void SetIcon()
    {
        switch (_bonusType)
        {
            case ResearchBonusType.Xp:
                BonusIconName = "icon_01_xp";
                break;

            case ResearchBonusType.Power:
                BonusIconName = "icon_02_power";
                break;

            case ResearchBonusType.Value:
                BonusIconName = "icon_45_bonus";
                break;

            default:
                BonusIconName = String.Empty;
                break;
        }
    }

    private BonusValueType GetBonusValueType(ResearchBonusType researchType)
    {
        switch (researchType)
        {
            case ResearchBonusType.Xp:
            case ResearchBonusType.Power:
                return BonusValueType.General;

            case ResearchBonusType.Value:
                return BonusValueType.Percentage;

            default:
                return BonusValueType.None;
        }
    }

    private int CountDigitsAfterPoint(float value)
    {
        if (Math.Abs(value) <= 0)
        {
            return 0;
        }

        int point = value.ToString().IndexOf(".");

        return point != -1 ? value.ToString().Substring(point + 1).Length : 0;
    }
}

/// <summary>
/// Navigation content for research: the class list, then one class's tree, then one research item.
/// The list and tree are hidden rather than removed when going deeper.
/// </summary>
public class ResearchContent : BuildingContentControl, ITabProgressContent
{
    /// <summary>
    /// Raised on every queue change, not only on transitions, so handlers may see the same event
    /// several times.
    /// </summary>
    public event EmptyHandler ProgressStarted;
    public event EmptyHandler ProgressFinished;

    public event ParameterHandler<ResearchTreeContent> ClassSelected;
    public event ParameterHandler<ResearchItemContent> ResearchSelected;
    public event EmptyHandler BackClicked;

    private readonly TabControl _tabControl;

    private ResearchClassListContent _listClass;
    private ResearchClass _researchClass;
    private ResearchTreeContent _treeResearch;
    private ResearchItemContent _researchContent;

    public bool IsProgressActive
    {
        get; private set; }

    private CaptionPanel CaptionPanel
    {
        get
        {
            return ParentPanel as CaptionPanel;
        }
    }

    public ResearchContent(TabControl tabControl) : base("EmptyControlWithBackground")
    {
        _tabControl = tabControl;

        // This runs before any handler can subscribe, so IsProgressActive is what carries the
        // starting state to later listeners.
        if (IsResearchInProgress())
        {
            StartProgress();
        }

        CoreBase.Game.ResearchManager.QueueChanged += ResearchManagerOnQueueChanged;
    }

    private void ResearchManagerOnQueueChanged(UpdateTypes v1, List<string> v2)
    {
        if (IsResearchInProgress())
        {
            StartProgress();
        }
        else
        {
            StopProgress();
        }
    }

    public override void Clean()
    {
        base.Clean();
        // The research manager holds this handler through the event and would keep calling into
        // the control without this line.
        CoreBase.Game.ResearchManager.QueueChanged -= ResearchManagerOnQueueChanged;
    }

    /// <summary>
    /// Returns true only when it stepped back one level itself, from item to tree or from tree to
    /// class list. It returns false when the panel is closing or only the list is showing (tabs
    /// restored). It also returns false when another previous panel is open, or when an item has
    /// neither tree nor class behind it.
    /// </summary>
    public override bool Back()
    {
        if (Data.IsClose) // BUT NEED TO CLOSE
        {
            return false;
        }

        if (_researchContent == null && _researchClass == ResearchClass.None) // IF NO CONTENT
        {
            SetTabsVisibility(true);
            return false;
        }

        DynamicPanel panel = PanelManager.Instance.GetPrevPanel();

        if (panel != null && !(panel is MainMenuPanel) && !(panel is CompetitionsListPanel))
        {
            return false;
        }

        if (BackClicked != null)
        {
            BackClicked.Invoke();
        }

        // GO BACK

        if (_researchContent != null)
        {
            _researchContent.Clean();
            _researchContent = null;

            if (_treeResearch != null)
            {
                _treeResearch.Visible = true;
            }
            else if (_researchClass != ResearchClass.None)
            {
                CreateResearchTree();
                ShowResearchTree();
            }
            else
            {
                return false;
            }
        }
        else if (_treeResearch != null)
        {
            _treeResearch.Clean();
            _treeResearch = null;
            _researchClass = ResearchClass.None;
            SetTabsVisibility(true);

            if (_listClass != null)
            {
                _listClass.Visible = true;
            }
            else
            {
                CreateResearchList();
            }
        }

        UpdateCaption();

        return true;
    }

    /// <summary>
    /// Ignored while a class is already selected. A weak selection only records the class and hides
    /// the list, leaving the tree unbuilt. Otherwise the tree is created hidden and shown either
    /// now or after the default frame delay.
    /// </summary>
    public void SelectClass(ResearchClass researchClass, bool showNow = false, bool weak = false)
    {
        if (_researchClass != ResearchClass.None)
        {
            return;
        }

        _researchClass = researchClass;

        if (weak)
        {
            if (_listClass != null)
            {
                _listClass.Visible = false;
            }

            return;
        }

        CreateResearchTree();

        if (showNow)
        {
            OpenSelectedClass();
        }
        else
        {
            Helper.WaitFrame(PanelManager.DefaultControlShowFrameDelay, OpenSelectedClass);
        }
    }

    private void OpenSelectedClass()
    {
        // The delayed call may run after the class was reset or the panel began cleaning, so both
        // cases are checked first.
        if (_researchClass == 0)
        {
            return;
        }

        if (IsPanelCleaning || ParentPanel == null)
        {
            return;
        }

        // Layout updates stay locked while visibility and caption change together.
        ParentPanel.LockUpdate(true);

        ShowResearchTree();

        ParentPanel.LockUpdate(false);

        if (ClassSelected != null)
        {
            ClassSelected(_treeResearch);
        }
    }

    public void SelectResearch(ResearchType researchType)
    {
        SetTabsVisibility(false);

        _researchContent = IoCSetup.Resolve<ResearchItemContent>(researchType);
        AddChild(_researchContent);

        if (_treeResearch != null)
        {
            _treeResearch.Visible = false;
        }

        UpdateCaption();

        // Recorded in Data, which CreateControls reads to open a research directly.
        Data.ResearchType = researchType;

        // Listeners get the new content two frames later, after it has been added.
        Helper.WaitFrame(2, () =>
        {
            if (ResearchSelected != null)
            {
                ResearchSelected(_researchContent);
            }
        });
    }

    public void UpdateCaption()
    {
        CaptionPanel captionPanel = CaptionPanel;
        if (captionPanel == null)
        {
            return;
        }

        // Caption priority: research name, then class name, then the building, then the generic
        // window name.
        if (_researchContent != null)
        {
            captionPanel.Caption = Language.Researches.Name[(int)_researchContent.ResearchType];
        }
        else if (_treeResearch != null)
        {
            captionPanel.Caption = Language.Researches_Dialog.ResearchClassName[(int)_treeResearch.ResearchClass];
        }
        else
        {
            Data.BuildingData buildingData = Data.Get<Data.BuildingData>("buildingData");
            DictionaryInfo.Building building = Data.Get<DictionaryInfo.Building>("building");

            // Building data, when present, overrides the building stored directly in Data.
            if (buildingData != null)
            {
                building = buildingData.Building;
            }

            captionPanel.Caption = (building != null)
                ? GetPanelCaptionForBuilding(building)
                : Language.Researches_Dialog.Window_Name;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        ResearchType type = Data.ResearchType;
        DictionaryInfo.Research research = (type != ResearchType.None) ? DataHelper.GetResearch(Data.ResearchType) : null;

        // With a known research type in Data, the class is selected weakly and the research opens
        // at once; otherwise the class list is built.
        if (research == null)
        {
            CreateResearchList();
        }
        else
        {
            SelectClass(research.Class, true, true);
            SelectResearch(research.Type);
        }
    }

    protected virtual string GetPanelCaptionForBuilding(DictionaryInfo.Building building)
    {
        return Language.BuildingInfo.Building + ": " + DataHelper.GetBuildingName(building);
    }

    ////////////////////////////////////////////////////////
    // PRIVATE ////////////////////////////////////////////
    ////////////////////////////////////////////////////////

    private bool IsResearchInProgress()
    {
        return CoreBase.Game.User.ResearchQueue.Count > 0;
    }

    private void ClassClickedHandler(ResearchClass researchClass)
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        SelectClass(researchClass);
    }

    private void ResearchClickedHandler(ResearchType researchType)
    {
        SelectResearch(researchType);
    }

    private void StartProgress()
    {
        IsProgressActive = true;
        if (ProgressStarted != null)
        {
            ProgressStarted();
        }
    }

    private void StopProgress()
    {
        IsProgressActive = false;
        if (ProgressFinished != null)
        {
            ProgressFinished();
        }
    }

    private void SetTabsVisibility(bool value)
    {
        if (_tabControl != null)
        {
            _tabControl.SetTabsVisibility(value);
        }
    }

    private void CreateResearchList()
    {
        _listClass = IoCSetup.Resolve<ResearchClassListContent>();
        _listClass.Clicked += ClassClickedHandler;
        AddChild(_listClass);
        Update();
    }

    private void CreateResearchTree()
    {
        _treeResearch = IoCSetup.Resolve<ResearchTreeContent>(_researchClass);
        _treeResearch.Clicked += ResearchClickedHandler;
        // Created hidden; ShowResearchTree makes it visible and hides the list.
        _treeResearch.Visible = false;
        AddChild(_treeResearch);
    }

    private void ShowResearchTree()
    {
        SetTabsVisibility(false);
        if (_listClass != null)
        {
            _listClass.Visible = false;
        }

        if (_treeResearch != null)
        {
            _treeResearch.Visible = true;
        }
        UpdateCaption();
    }
}
