/*
 * Footer of a troop-sending form. It shows the selected count against a limit, the carry capacity,
 * the travel time and two competition bonus icons with hints, and it offers select-all,
 * unselect-all and send buttons. Each click plays a sound and raises the matching event for
 * subscribers. The select-all and unselect-all pair flips which of the two buttons
 * ButtonStateVisibility shows. The owner pushes numbers in through UpdateCounters, UpdateTime and
 * UpdateTimeWithoutCompetitionBonuse. CreateControls subscribes to competition changes, and Clean
 * unsubscribes and drops every event handler.
 */
using System;
using UnityEngine;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldSendBlock : DynamicControl
{
    /// <summary>
    /// A single hint serves both bonus icons. The speed target uses id 1 and the load target uses
    /// id 2, so each can be removed on its own.
    /// </summary>
    private HintControl _hint;

    #region Fields

    /// <summary>
    /// Only the first constructor sets this; the prefab-only constructor leaves it at the enum's
    /// default value. It picks the maximum march size and the unit class in UpdateCounters, whereas
    /// UpdateCompetitionBonus reads the march type from Data instead.
    /// </summary>
    private readonly MarchType _marchType;

    /// <summary>
    /// The int value of a member is written into ButtonStateVisibility. UnselectAll means the
    /// unselect button is shown, and ChooseAll means the select-all button is shown.
    /// </summary>
    protected enum ButtonState
    {
        UnselectAll, ChooseAll
    }

    /// <summary>
    /// This is the base travel time in seconds before the bonus, as pushed by the owner. Only the
    /// speed hint reads it.
    /// </summary>
    private int _timeWithoutCompetitionBonuse;
    /// <summary>
    /// This is resolved from the IoC container on the first UpdateCounters and then reused.
    /// </summary>
    private IWorldSendBlockHelper _helper;

    #endregion

    #region Data

    /// <summary>
    /// Each bindable value is a readonly EZData Property exposed for binding, with a plain get/set
    /// wrapper that reads and writes through it.
    /// </summary>
    private readonly EZData.Property<string> _privateTimeProperty = new EZData.Property<string>();
    public EZData.Property<string> TimeProperty
    {
        get
        {
            return _privateTimeProperty;
        }
    }
    public string Time
    {
        get
        {
            return TimeProperty.GetValue();
        }
        set
        {
            TimeProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();
    public EZData.Property<string> CountProperty
    {
        get
        {
            return _privateCountProperty;
        }
    }
    public string Count
    {
        get
        {
            return CountProperty.GetValue();
        }
        set
        {
            CountProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateCapacityProperty = new EZData.Property<string>();
    public EZData.Property<string> CapacityProperty
    {
        get
        {
            return _privateCapacityProperty;
        }
    }
    public string Capacity
    {
        get
        {
            return CapacityProperty.GetValue();
        }
        set
        {
            CapacityProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    public EZData.Property<string> TitleProperty
    {
        get
        {
            return _privateTitleProperty;
        }
    }
    public string Title
    {
        get
        {
            return TitleProperty.GetValue();
        }
        set
        {
            TitleProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateSendButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> SendButtonTextProperty
    {
        get
        {
            return _privateSendButtonTextProperty;
        }
    }
    public string SendButtonText
    {
        get
        {
            return SendButtonTextProperty.GetValue();
        }
        set
        {
            SendButtonTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<GameObject> _privateSendButtonGameObjectProperty = new EZData.Property<GameObject>();
    public EZData.Property<GameObject> SendButtonGameObjectProperty
    {
        get
        {
            return _privateSendButtonGameObjectProperty;
        }
    }
    public GameObject SendButtonGameObject
    {
        get
        {
            return SendButtonGameObjectProperty.GetValue();
        }
        set
        {
            SendButtonGameObjectProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateChooseAllButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> ChooseAllButtonTextProperty
    {
        get
        {
            return _privateChooseAllButtonTextProperty;
        }
    }
    public string ChooseAllButtonText
    {
        get
        {
            return ChooseAllButtonTextProperty.GetValue();
        }
        set
        {
            ChooseAllButtonTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateCountLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> CountLabelProperty
    {
        get
        {
            return _privateCountLabelProperty;
        }
    }
    public string CountLabel
    {
        get
        {
            return CountLabelProperty.GetValue();
        }
        set
        {
            CountLabelProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateCapacityLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> CapacityLabelProperty
    {
        get
        {
            return _privateCapacityLabelProperty;
        }
    }
    public string CapacityLabel
    {
        get
        {
            return CapacityLabelProperty.GetValue();
        }
        set
        {
            CapacityLabelProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateUnselectAllButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> UnselectAllButtonTextProperty
    {
        get
        {
            return _privateUnselectAllButtonTextProperty;
        }
    }
    public string UnselectAllButtonText
    {
        get
        {
            return UnselectAllButtonTextProperty.GetValue();
        }
        set
        {
            UnselectAllButtonTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<int> _privateButtonStateVisibilityProperty = new EZData.Property<int>();
    public EZData.Property<int> ButtonStateVisibilityProperty
    {
        get
        {
            return _privateButtonStateVisibilityProperty;
        }
    }
    public int ButtonStateVisibility
    {
        get
        {
            return ButtonStateVisibilityProperty.GetValue();
        }
        set
        {
            ButtonStateVisibilityProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateCompetitionBonusMarchLoadProperty = new EZData.Property<bool>();
    public EZData.Property<bool> CompetitionBonusMarchLoadProperty
    {
        get
        {
            return _privateCompetitionBonusMarchLoadProperty;
        }
    }
    public bool CompetitionBonusMarchLoad
    {
        get
        {
            return CompetitionBonusMarchLoadProperty.GetValue();
        }
        set
        {
            CompetitionBonusMarchLoadProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateCompetitionBonusMarchSpeedProperty = new EZData.Property<bool>();
    public EZData.Property<bool> CompetitionBonusMarchSpeedProperty
    {
        get
        {
            return _privateCompetitionBonusMarchSpeedProperty;
        }
    }
    public bool CompetitionBonusMarchSpeed
    {
        get
        {
            return CompetitionBonusMarchSpeedProperty.GetValue();
        }
        set
        {
            CompetitionBonusMarchSpeedProperty.SetValue(value);
        }
    }

    #endregion

    public WorldSendBlock(MarchType marchType, string prefab = "World/SendBlock") : base(prefab)
    {
        _marchType = marchType;
    }

    public WorldSendBlock(string prefab = "World/SendBlock") : base(prefab)
    {

    }

    /// <summary>
    /// These hold the values last passed to UpdateCounters. LastCapacityWithoutBonuse supplies the
    /// base figure in the load hint, and the protected setters let subclasses write them.
    /// </summary>
    public int LastCount
    {
        get;
        protected set;
    }

    public int LastCapacity
    {
        get;
        protected set;
    }

    public int LastCapacityWithoutBonuse
    {
        get;
        protected set;
    }

    /// <summary>
    /// All three events are cleared in Clean, so subscribers are not kept alive by a cleaned block.
    /// </summary>
    public event EmptyHandler ChooseAll;

    public event EmptyHandler UnselectAll;

    public event EmptyHandler Send;

    public void ChooseAllClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);

        if (ChooseAll != null)
        {
            ChooseAll();
        }

        // This assumes everything is now selected and shows the unselect button. The next
        // UpdateCounters recomputes the state from real counts.
        ButtonStateVisibility = (int)ButtonState.UnselectAll;
    }

    public void UnselectAllClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);

        if (UnselectAll != null)
        {
            UnselectAll();
        }

        // This is the reverse of ChooseAllClick: it shows the select-all button until
        // UpdateCounters recomputes.
        ButtonStateVisibility = (int)ButtonState.ChooseAll;
    }

    public void SendClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);

        if (Send != null)
        {
            Send();
        }
    }

    #region Overrides

    protected override void CreateControls()
    {
        base.CreateControls();

        // Until UpdateTime is called, the time reads as 0 followed by the localized seconds
        // suffix.
        Time = 0 + Language.Common.Timer_Second;
        ButtonStateVisibility = (int)ButtonState.ChooseAll;

        // The hint must exist before UpdateCompetitionBonus, which registers both icon targets on
        // it.
        _hint = new HintControl(Parent.Instance, 50);

        UpdateCompetitionBonus();
        
        CoreBase.Game.CompetitionsManager.Changed += CompetitionsChangedHandler;
    }

    /// <summary>
    /// UpdateCounters reads this on each call, and it is virtual so a subclass can change the
    /// unselect label.
    /// </summary>
    protected virtual string GetUnselectAllButtonText()
    {
        return Language.Common.RemoveSelected;
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.CompetitionsManager.Changed -= CompetitionsChangedHandler;
        ChooseAll = null;
        UnselectAll = null;
        Send = null;

        _hint.Clean();
    }

    public virtual void UpdateCounters(int deltaCount, int deltaCapacity, int maxCount, int deltaCapacityWithoutBonuse)
    {
        // With no data it returns before storing anything, so the Last values keep their previous
        // contents.
        if (Data == null)
        {
            return;
        }

        LastCount = deltaCount;
        LastCapacity = deltaCapacity;
        LastCapacityWithoutBonuse = deltaCapacityWithoutBonuse;
        // The limit that is shown and compared comes from the city's maximum march size for this
        // march type.
        var maxCountForCurrentMarchType = DataHelper.GetMaxMarchUnit(_marchType, Data.CityId);
        maxCount = maxCountForCurrentMarchType;

        SendButtonText = Language.Common.Send;
        ChooseAllButtonText = Language.Common.SelectAll;
        UnselectAllButtonText = GetUnselectAllButtonText();
        CountLabel = Language.Attack_Dialog.Number;
        // Gold locations switch the capacity caption to the gold wording.
        CapacityLabel = DataHelper.IsGoldLocation(Data.WorldLocation.Data.Type) ? Language.Attack_Dialog.GoldCapacity : Language.Attack_Dialog.Capacity;

        if (_helper == null)
        {
            _helper = IoCSetup.Resolve<IWorldSendBlockHelper>();
        }
        Count = _helper.GetCountText(LastCount, maxCount);
        Capacity = Helper.FormatNumberWithSeparator(LastCapacity, ",", false);
        Title = Language.Attack_Dialog.FormationOfTroop;

        // Mathf.Max makes a limit of 0 act as 1. For example, with limit 0 and count 0 the test 0
        // >= 1 fails and the unit check runs. With limit 100 and count 100 the unselect button
        // shows.
        if (LastCount >= Mathf.Max(maxCount, 1))
        {
            ButtonStateVisibility = (int)ButtonState.UnselectAll;
        }
        else
        {
            // Below the limit, the count is compared with the units the city has. The class is
            // cavalry for CityHelpAndReinforce, archer for Reinforce and pikeman otherwise.
            switch (_marchType)
            {
                case MarchType.CityHelpAndReinforce:
                    SwitchButtonStateVisibility(UnitClass.Cavalry);
                    break;
                case MarchType.Reinforce:
                    SwitchButtonStateVisibility(UnitClass.Archer);
                    break;
                default:
                    SwitchButtonStateVisibility(UnitClass.Pikeman);
                    break;
            }
        }
    }

    protected void SwitchButtonStateVisibility(UnitClass unitClass)
    {
        // For CityHelpAndReinforce every unit in the city counts, and the class argument is not
        // used.
        var unitCount = _marchType == MarchType.CityHelpAndReinforce
            ? DataHelper.GetUnitsInCityCount(Data.CityId)
            : DataHelper.GetUnitsInCityCountByUnitClass(unitClass, Data.CityId);
        // If the selection has reached what the city holds, everything is selected. For example,
        // with 50 pikemen a count of 50 shows unselect and a count of 30 shows select-all.
        if (LastCount >= unitCount)
        {
            ButtonStateVisibility = (int)ButtonState.UnselectAll;
        }
        else
        {
            ButtonStateVisibility = (int)ButtonState.ChooseAll;
        }
    }

    #endregion

    public void UpdateTime(int time)
    {
        // Seconds are formatted by the shared helper with a space as separator.
        Time = Helper.SecondsToString(time, " ");
    }

    private void CompetitionsChangedHandler()
    {
        UpdateCompetitionBonus();
    }

    /// <summary>
    /// This is the callback for the speed icon's hint. It reads the current bonus again, so the
    /// hint shows the stored base time followed by " - " and the formatted percent.
    /// </summary>
    public void MarshTimeBonusClick()
    {
        var competitionMarshTimeDecrease = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.Competition_BonusType__MarshTimeDecrease);
        var _hintData = new PanelData();
        _hintData.Set("text", "[C1C1BF]" + Helper.SecondsToString(_timeWithoutCompetitionBonuse, " ") + "[-][909BB0] - " + Helper.FormatPercent(competitionMarshTimeDecrease.ToString()) + "[-]");
        _hint.SetData(_hintData);
    }

    /// <summary>
    /// This is the callback for the load icon's hint. For example, a base capacity of 12000 shows
    /// as "12,000 + " followed by the formatted percent.
    /// </summary>
    public void MarshLoadBonusClick()
    {
        var competitionMarshTimeLoad = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.Competition_BonusType__MarshLoadIncrease);
        var _hintData = new PanelData();
        _hintData.Set("text", "[C1C1BF]" + Helper.FormatNumberWithSeparator(LastCapacityWithoutBonuse, ",", false) + "[-][909BB0] + " + Helper.FormatPercent(competitionMarshTimeLoad.ToString()) + "[-]");
        _hint.SetData(_hintData);
    }

    private void UpdateCompetitionBonus()
    {
        var competitionMarshTimeDecrease = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.Competition_BonusType__MarshTimeDecrease);
        // The speed icon needs the forced tutorial to be finished and a positive bonus.
        CompetitionBonusMarchSpeed = TutorialManager.Instance.ForceTutorialFinished && competitionMarshTimeDecrease > 0;

        var marchType = Data.Get<MarchType>("marchType");
        var competitionMarshLoadIncrease = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.Competition_BonusType__MarshLoadIncrease);
        // The load icon has the same two conditions, and it is also never shown for
        // CityHelpAndReinforce or Reinforce marches, taking the type from Data's "marchType"
        // entry.
        CompetitionBonusMarchLoad = TutorialManager.Instance.ForceTutorialFinished &&
                                    marchType != Braredex.Vikings.Server.API.MarchType.CityHelpAndReinforce &&
                                    marchType != Braredex.Vikings.Server.API.MarchType.Reinforce && 
                                    competitionMarshLoadIncrease > 0;

        // These children are found by name under the instance on every call and are passed to
        // RegisterTarget in the order shown.
        var iconSpeedBonusMarsch = Instance.transform.Find("CompetitionBonusMarchSpeed").gameObject;
        var iconLoadBonusMarsch = Instance.transform.Find("CompetitionBonusMarchLoad").gameObject;

        var parentSpeedBonusMarsch = Instance.transform.Find("CompetitionBonusMarchSpeedIcon").gameObject;
        var parentLoadBonusMarsch = Instance.transform.Find("CompetitionBonusMarchLoadIcon").gameObject;
        if (CompetitionBonusMarchSpeed)
        {
            // The click method is passed as the callback, so the hint text is built when the
            // target fires rather than here.
            _hint.RegisterTarget(parentSpeedBonusMarsch, iconSpeedBonusMarsch, this, MarshTimeBonusClick, null, 5f, 1);
        }
        else
        {
            _hint.UnregisterTarget(1);
        }

        if (CompetitionBonusMarchLoad)
        {
            // Id 2 keeps the load target separate from the speed target, so either can be
            // unregistered alone.
            _hint.RegisterTarget(parentLoadBonusMarsch, iconLoadBonusMarsch, this, MarshLoadBonusClick, null, 5f, 2);
        }
        else
        {
            _hint.UnregisterTarget(2);
        }
    }

    public void UpdateTimeWithoutCompetitionBonuse(int time)
    {
        // The value is only stored here and appears the next time the speed hint is built.
        _timeWithoutCompetitionBonuse = time;
    }
}
