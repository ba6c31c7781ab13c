/*
 * A list row for special competitions, with a layout taken from the prefab chosen by the caller.
 * CreateControls fills one of two layouts: kingdom winner types use Title1 and Title2; other types
 * use Name and, unless the type is monster dungeon, a signed bonus percentage. FrameUpdate
 * refreshes the countdown each frame until closing. A click opens one of three dialogs by
 * competition type, passing the data under the key "competition".
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using UnityEngine;
using System.Linq;

public class SpecialCompetitionListItem : DynamicControl
{
    /// <summary>
    /// Protected so that subclasses can read the competition.
    /// </summary>
    protected readonly CompetitionData _competitionData;

    private readonly Property<int> _privateEventTypeProperty = new Property<int>();

    public Property<int> EventTypeProperty
    {
        get { return _privateEventTypeProperty; }
    }

    public int EventType
    {
        get { return EventTypeProperty.GetValue(); }
        set { EventTypeProperty.SetValue(value); }
    }

    private readonly Property<string> _privateNameProperty = new Property<string>();

    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    private readonly Property<string> _privateAdditionalValueProperty = new Property<string>();

    public Property<string> AdditionalValueProperty
    {
        get { return _privateAdditionalValueProperty; }
    }

    public string AdditionalValue
    {
        get { return AdditionalValueProperty.GetValue(); }
        set { AdditionalValueProperty.SetValue(value); }
    }

    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTimeValueProperty = new Property<string>();

    public Property<string> TimeValueProperty
    {
        get { return _privateTimeValueProperty; }
    }

    public string TimeValue
    {
        get { return TimeValueProperty.GetValue(); }
        set { TimeValueProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateTimerEnabledProperty = new Property<bool>();

    public Property<bool> TimerEnabledProperty
    {
        get { return _privateTimerEnabledProperty; }
    }

    public bool TimerEnabled
    {
        get { return TimerEnabledProperty.GetValue(); }
        set { TimerEnabledProperty.SetValue(value); }
    }

    private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();

    public Property<Texture2D> IconProperty
    {
        get { return _privateIconProperty; }
    }

    public Texture2D Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIconVisibleProperty = new Property<bool>();

    public Property<bool> IconVisibleProperty
    {
        get { return _privateIconVisibleProperty; }
    }

    public bool IconVisible
    {
        get { return IconVisibleProperty.GetValue(); }
        set { IconVisibleProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTitle1Property = new Property<string>();

    public Property<string> Title1Property
    {
        get { return _privateTitle1Property; }
    }

    public string Title1
    {
        get { return Title1Property.GetValue(); }
        set { Title1Property.SetValue(value); }
    }

    private readonly Property<string> _privateTitle2Property = new Property<string>();

    public Property<string> Title2Property
    {
        get { return _privateTitle2Property; }
    }

    public string Title2
    {
        get { return Title2Property.GetValue(); }
        set { Title2Property.SetValue(value); }
    }

    /// <summary>
    /// The prefab path comes from the caller, such as SpecialCompetitionListItemContainer, which
    /// picks it by competition type.
    /// </summary>
    public SpecialCompetitionListItem(CompetitionData competitionData, string prefab) 
        : base(prefab)
    {
        _competitionData = competitionData;
    }

    public void Click()
    {
        PanelData param = new PanelData();
        // The dialogs read the competition from the panel data under this key.
        param.Set("competition", _competitionData);
        SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
        // Monster dungeon opens its own dialog, both kingdom winner types share the winners
        // dialog, and every other type opens the general bonus dialog.
        switch (_competitionData.CompetitionsType)
        {
            case CompetitionsType.MonsterActiveDungeon:
                PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MonsterDailyQuestBonusDialog>(), param);
                break;
            case CompetitionsType.KingdomMonstersWinners:
            case CompetitionsType.KingdomJarlsWinners:
                PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<KingdomsCompetitionWinnersDialog>(), param);
                break;
            default:
                PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<DailyQuestBonusDialog>(), param);
                break;
        }
    }

    public void OnPressStart()
    {
        ClickEffectEnable = true;
    }

    public void OnPressEnd()
    {
        ClickEffectEnable = false;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        EventType = (int) _competitionData.CompetitionsType;
        TimerEnabled = true;

        // Winner rows put the caption in Title1 and a fixed localized line in Title2, and leave
        // Name and AdditionalValue unset.
        if (_competitionData.CompetitionsType == CompetitionsType.KingdomMonstersWinners ||
            _competitionData.CompetitionsType == CompetitionsType.KingdomJarlsWinners)
        {
            Title1 = _competitionData.GetCaption();
            Title2 = Language.DailyCompetitions_Dialog.VictoryInKingdomsCompetition_Text;
        }
        else
        {
            Name = _competitionData.GetCaption();
            if (_competitionData.CompetitionsType != CompetitionsType.MonsterActiveDungeon)
            {
                var sign = "+";
                // Only the first entry of ItemsList decides the sign and the value shown.
                switch (_competitionData.ItemsList.FirstOrDefault().Key)
                {
                    case BonusType.MonsterCountFarmMaxRV:
                    case BonusType.MonsterCountZakromFarmMaxRV:
                    case BonusType.MonsterCountPyriteFarmMaxRV:
                    case BonusType.MonsterCountKristusFarmMaxRV:
                    case BonusType.KingdomSeizureDuration:
                    case BonusType.BarracksRecruitmentDelay:
                        // These bonus types show a "-" prefix instead of "+". For example, a
                        // BarracksRecruitmentDelay entry gives "-" followed by its value as
                        // formatted by Helper.FormatPercent.
                        sign = "-";
                        break;
                }

                AdditionalValue = string.Format("{0}{1}", sign, Helper.FormatPercent(_competitionData.ItemsList.FirstOrDefault().Value.ToString()));
            }
        }

        // Visibility is set from the URL first, then corrected by the load callback if no texture
        // comes back.
        IconVisible = _competitionData.IconUrl.Length > 0;
        if (_competitionData.IconUrl.Length > 0)
        {
            Helper.LoadWebTexture(_competitionData.IconUrl, IconProperty, d => { IconVisible = d != null; }, this);
        }

        UpdateStatus(_competitionData);
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // Once closed, the end-time string from UpdateStatus stays in place.
        if (_competitionData == null || _competitionData.CompetitionStatus == CompetitionStatus.Closed)
            return;

        TimeValue = Helper.SecondsToString(_competitionData.RemainingTime, " ");
        // Description is reassigned every frame with the same text for every type that is not
        // closed.
        Description = Language.DailyCompetitions_Dialog.InvadersDisappear;
    }

    /// <summary>
    /// Runs once, from CreateControls. For a closed competition it shows EndTime in local time as
    /// hours:minutes and day/month/two-digit year.
    /// </summary>
    private void UpdateStatus(CompetitionData competitionData)
    {
        if (_competitionData.CompetitionStatus == CompetitionStatus.Closed)
            TimeValue = string.Format("{0:HH}:{0:mm} {0:dd}/{0:MM}/{0:yy}", _competitionData.EndTime.ToLocalTime());
        }
}
