/*
 * Shows how far the panel's city has got with a mining march at a world location: a progress bar,
 * gathered versus capacity with the time left, and a competition mining-speed icon with a hint.
 * CreateControls builds the hint, works out the bonus once and subscribes to
 * CompetitionsManager.Changed; Clean removes that subscription, so the two must stay paired.
 * UpdateData runs on every UpdateControls and every FrameUpdate and recomputes visibility and
 * progress from the mining march found for the location's point.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using System;

public class WorldLocationMarchBlock : DialogControl
{
    public WorldLocationMarchBlock() : base("World/LocationMarchBlock")
    {
        
    }

    #region Data

    /// <summary>
    /// Each bindable value is a readonly EZData Property exposed through an XxxProperty accessor
    /// for binding, with a plain get/set wrapper that reads and writes through it.
    /// </summary>
    private readonly Property<string> _privateTextProperty = new Property<string>();
    public Property<string> TextProperty
    {
        get
        {
            return _privateTextProperty;
        }
    }
    public string Text
    {
        get
        {
            return TextProperty.GetValue();
        }
        set
        {
            TextProperty.SetValue(value);
        }
    }

    private readonly Property<int> _privateCurrentResourcesProperty = new Property<int>();
    public Property<int> CurrentResourcesProperty
    {
        get
        {
            return _privateCurrentResourcesProperty;
        }
    }
    public int CurrentResources
    {
        get
        {
            return CurrentResourcesProperty.GetValue();
        }
        set
        {
            CurrentResourcesProperty.SetValue(value);
        }
    }

    private readonly Property<int> _privateMaxResourcesProperty = new Property<int>();
    public Property<int> MaxResourcesProperty
    {
        get
        {
            return _privateMaxResourcesProperty;
        }
    }
    public int MaxResources
    {
        get
        {
            return MaxResourcesProperty.GetValue();
        }
        set
        {
            MaxResourcesProperty.SetValue(value);
        }
    }

    /// <summary>
    /// This is the share of mining time already elapsed, from 0 to 1. For example, a total of 600
    /// seconds with 150 left gives 0.75.
    /// </summary>
    private readonly Property<float> _privateSliderValueProperty = new Property<float>();
    public Property<float> SliderValueProperty
    {
        get
        {
            return _privateSliderValueProperty;
        }
    }
    public float SliderValue
    {
        get
        {
            return SliderValueProperty.GetValue();
        }
        set
        {
            SliderValueProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateTimeTextProperty = new Property<string>();
    public Property<string> TimeTextProperty
    {
        get
        {
            return _privateTimeTextProperty;
        }
    }
    public string TimeText
    {
        get
        {
            return TimeTextProperty.GetValue();
        }
        set
        {
            TimeTextProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateCompetitionBonusTimeProperty = new Property<bool>();
    public Property<bool> CompetitionBonusTimeProperty
    {
        get
        {
            return _privateCompetitionBonusTimeProperty;
        }
    }
    public bool CompetitionBonusTime
    {
        get
        {
            return CompetitionBonusTimeProperty.GetValue();
        }
        set
        {
            CompetitionBonusTimeProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateCompetitionBonusTimeValueProperty = new Property<string>();
    public Property<string> CompetitionBonusTimeValueProperty
    {
        get
        {
            return _privateCompetitionBonusTimeValueProperty;
        }
    }
    public string CompetitionBonusTimeValue
    {
        get
        {
            return CompetitionBonusTimeValueProperty.GetValue();
        }
        set
        {
            CompetitionBonusTimeValueProperty.SetValue(value);
        }
    }

    #endregion

    /// <summary>
    /// This is the competition mining-speed bonus, forced to 0 for gold locations. It feeds both
    /// the icon's value text and the hint.
    /// </summary>
    private int _competitionMiningSpeed;

    #region Unit

    /// <summary>
    /// These are looked up by path under the prefab instance on every read. They are virtual so a
    /// subclass with another layout can point elsewhere.
    /// </summary>
    protected virtual GameObject Icon
    {
        get
        {
            return Instance.transform.Find("background/Progress/CompetitionBonusTime").gameObject;
        }
    }

    protected virtual GameObject Container
    {
        get
        {
            return Instance.transform.Find("background/Progress/Timer").gameObject;
        }
    }
    
    private HintControl _hint;

    #endregion

    #region Overrides	

    /// <summary>
    /// This matches the subscription in CreateControls. Without it, the manager would keep calling
    /// the handler of a cleaned block.
    /// </summary>
    public override void Clean()
    {
        base.Clean();

        _hint.Clean();

        CoreBase.Game.CompetitionsManager.Changed -= CompetitionsChangedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The hint must exist before UpdateCompetitionBonus runs, because that call registers the
        // icon on it.
        _hint = new HintControl(Parent.Instance, 20);

        UpdateCompetitionBonus();

        CoreBase.Game.CompetitionsManager.Changed += CompetitionsChangedHandler;
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        UpdateData();
    }

    /// <summary>
    /// Refreshing every frame lets the bar and the time text advance while the block is shown.
    /// </summary>
    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        UpdateData();
    }

    /// <summary>
    /// This reads CurrentResources and MaxResources, so it must run after they are set. With 1200
    /// and 4000 the text begins "1,200 / 4,000" and ends with the time left, rounded to whole
    /// seconds, in parentheses.
    /// </summary>
    protected virtual void SetTimeText(float remainingTime)
    {
        string timeText = " (" + Helper.SecondsToString(Mathf.RoundToInt(remainingTime), " ") + ")";
        TimeText = Helper.FormatNumberWithSeparator(CurrentResources, ",", false) + " / " + Helper.FormatNumberWithSeparator(MaxResources, ",", false) + timeText;
    }

    #endregion 

    private void UpdateData()
    {
        if (Data == null)
        {
            return;
        }

        var locationData = Data.WorldLocation;

        var marchByPoint = DataHelper.GetMarchByPoint(locationData.Data.Point, Data.CityId, Braredex.Vikings.Server.API.MarchDirection.Mining);
        // A location the kingdom manager reports as the player's resource location stays visible
        // even without a mining march. Any other location is visible only while such a march
        // exists.
        if (CoreBase.Game.KingdomManager.IsMyResourceLocation(locationData, Data.CityId))
        {
            Visible = true;
        }
        else
        {
            Visible = marchByPoint != null;
        }
        if (!Visible)
        {
            return;
        }

        // An own location with no mining march stays visible but keeps the values written last
        // time.
        if (marchByPoint == null)
        {
            return;
        }
        float remainingTime = marchByPoint.RemainingTime;
        // Clamping keeps the slider at 1 or below once the march timer has run past zero.
        if (remainingTime < 0)
        {
            remainingTime = 0;
        }

        SliderValue = (marchByPoint.TotalTime - remainingTime) / marchByPoint.TotalTime;

        Text = Language.Locations_Dialog.ResourceProductionInProgress;

        // The gathered amount is estimated from elapsed time alone. For example, 0.75 of a
        // capacity of 4000 gives 3000, and the cast drops any fraction.
        CurrentResources = (int)(SliderValue * marchByPoint.MiningCapacity);
        MaxResources = marchByPoint.MiningCapacity;

        SetTimeText(remainingTime);

        var _hintData = new PanelData();
        // The grey colour tag is prepended to the localized format string itself, and its
        // placeholder receives the blue-tagged percentage.
        _hintData.Set("text", string.Format("[C1C1BF]" + Language.Common.TimeDicreasedOn, "[-][909BB0]" + Helper.FormatPercent(_competitionMiningSpeed.ToString()) + "[-]"));
        _hint.SetData(_hintData);
    }

    private void UpdateCompetitionBonus()
    {
        // Gold locations get no mining-speed bonus, so their value is 0 and the icon stays hidden.
        _competitionMiningSpeed = DataHelper.IsGoldLocation(Data.WorldLocation.Data.Type)
            ? 0
            : CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(Braredex.Vikings.Server.API.BonusType.Competition_BonusType__KingdomMiningSpeed);

        // The icon shows only after the forced tutorial has finished and the bonus is positive.
        // The value text is set either way.
        CompetitionBonusTime = TutorialManager.Instance.ForceTutorialFinished && _competitionMiningSpeed > 0;
        CompetitionBonusTimeValue = string.Format("-{0}", Helper.FormatPercent(_competitionMiningSpeed.ToString()));

        if (_hint != null)
        {
            // Target id 1 is registered while the icon is shown and removed otherwise, so no hint
            // lingers after the bonus ends.
            if (CompetitionBonusTime && Icon != null && Container != null)
                _hint.RegisterTarget(Icon, Container, this, null, null, 5, 1);
            else
                _hint.UnregisterTarget(1);
        }
    }

    private void CompetitionsChangedHandler() 
    {
        UpdateCompetitionBonus();
    }
}
