/*
 * Shows a competition monster's location in the sentinel list, binding its name, health bar and
 * countdown text to EZData properties. CreateControls reads the monster's info from the
 * competitions manager, finds the user's matching monster competition, and picks the recall or
 * info button depending on whether the user has a march there. Two self-rescheduling timers keep
 * the countdown text current. Clean cancels them using the same string keys they were started
 * with.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class MonsterLocation : SentinelLocation
{
    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

    private readonly EZData.Property<bool> _privateInLocationProperty = new EZData.Property<bool>();

    private readonly EZData.Property<float> _privateProgressValueProperty = new EZData.Property<float>();

    private readonly EZData.Property<string> _privateProgressStringProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

    /// <summary>
    /// Countdown for the user's march, written by MarchWaitHandler.
    /// </summary>
    private readonly EZData.Property<string> _privateTimeLeftProperty = new EZData.Property<string>();
    /// <summary>
    /// Despite the name, SetMonsterTime writes the competition's remaining time here, not a march
    /// time.
    /// </summary>
    private readonly EZData.Property<string> _privateMarchTimeLeftProperty = new EZData.Property<string>();
    /// <summary>
    /// Set in CreateControls to the user's monster competition whose TimerId equals this location's
    /// MonsterTimeId, and stays null when none matches.
    /// </summary>
    private CompetitionData _monsterCompetitionData;

    /// <summary>
    /// The string is the prefab path of the monster row, handed to SentinelLocation.
    /// </summary>
    public MonsterLocation(WorldLocationData worldLocationData)
        : base(worldLocationData, "BuildingsPanel/Sentinel/SearchTab/Item/Locations/MonsterLocation")
    {
    }

    public EZData.Property<Texture2D> ImageProperty
    {
        get
        {
            return _privateImageProperty;
        }
    }

    public Texture2D Image
    {
        get
        {
            return ImageProperty.GetValue();
        }
        set
        {
            ImageProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> InLocationProperty
    {
        get
        {
            return _privateInLocationProperty;
        }
    }

    public bool InLocation
    {
        get
        {
            return InLocationProperty.GetValue();
        }
        set
        {
            InLocationProperty.SetValue(value);
        }
    }

    public EZData.Property<float> ProgressValueProperty
    {
        get
        {
            return _privateProgressValueProperty;
        }
    }

    public float ProgressValue
    {
        get
        {
            return ProgressValueProperty.GetValue();
        }
        set
        {
            ProgressValueProperty.SetValue(value);
        }
    }

    public EZData.Property<string> ProgressStringProperty
    {
        get
        {
            return _privateProgressStringProperty;
        }
    }

    public string ProgressString
    {
        get
        {
            return ProgressStringProperty.GetValue();
        }
        set
        {
            ProgressStringProperty.SetValue(value);
        }
    }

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

    public EZData.Property<string> TimeLeftProperty
    {
        get
        {
            return _privateTimeLeftProperty;
        }
    }

    public string TimeLeft
    {
        get
        {
            return TimeLeftProperty.GetValue();
        }
        set
        {
            TimeLeftProperty.SetValue(value);
        }
    }

    public EZData.Property<string> MarchTimeLeftProperty
    {
        get
        {
            return _privateMarchTimeLeftProperty;
        }
    }

    public string MarchTimeLeft
    {
        get
        {
            return MarchTimeLeftProperty.GetValue();
        }
        set
        {
            MarchTimeLeftProperty.SetValue(value);
        }
    }    

    /// <summary>
    /// Virtual so a derived row can relabel the info button; RecallButtonText below works the same
    /// way for the recall button.
    /// </summary>
    protected virtual string InfoButtonText
    {
        get
        {
            return Language.Common.Info;
        }
    }

    protected virtual string RecallButtonText
    {
        get
        {
            return Language.Common.Withdraw;
        }
    }

    /// <summary>
    /// Stops both timers after the base clean-up. The competition timer's key is this object's hash
    /// code in invariant culture. The march timer's key is "march" plus the march's hash code. Both
    /// keys must match the ones passed to Helper.Wait in SetMonsterTime and MarchWaitHandler.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        if (_monsterCompetitionData != null)
        {
            Helper.StopWait(GetHashCode().ToString(CultureInfo.InvariantCulture));
        }

        MarchData march = GetMarch();
        if (march != null)
        {
            Helper.StopWait("march" + march.GetHashCode());
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Monster rows always use the enemy state, which SentinelItem copies into its
        // LocationOwnerState.
        State = LocationState.EnemyLocationState;
        CompetitionMonsterData monsterInfo = CoreBase.Game.CompetitionsManager.GetMonsterInformation(WorldLocationData.Data.MonsterId, WorldLocationData.Data.MonsterTimeId);
        string name;
        // When the current language has no entry, Title gets whatever TryGetValue leaves in name.
        monsterInfo.Names.TryGetValue(LanguageInitializer.currentLang, out name);
        Title = name;        
        // If several competitions match, the last one enumerated is kept.
        foreach (KeyValuePair<int, CompetitionData> competitionData in CoreBase.Game.User.Competitions)
        {
            if (competitionData.Value.CompetitionsType == Braredex.Vikings.Server.API.Dictionary.CompetitionsType.Monster && competitionData.Value.TimerId == WorldLocationData.Data.MonsterTimeId)
            {
                _monsterCompetitionData = competitionData.Value;
            }
        }
        // Health as a fraction of MaxHealth. With MonsterHealth 750 and MaxHealth 1000: 750 /
        // (1000 / 100.0) = 75, and 75 / 100.0 gives 0.75 for the bar.
        ProgressValue =(float) (WorldLocationData.Data.MonsterHealth / (monsterInfo.MaxHealth / 100.0) / 100.0);// MonsterLocation Health 
        // The same percentage as text, rounded to two decimals, so 75 becomes "75" before
        // Helper.FormatPercent.
        ProgressString = Helper.FormatPercent(Math.Round(WorldLocationData.Data.MonsterHealth / (monsterInfo.MaxHealth / 100.0), 2).ToString());

        // With a march, the row shows the march countdown and a recall button. Without one, it
        // shows the competition timer and an info button.
        MarchData march = GetMarch();
        if (march != null)
        {
            InLocation = true;
            MarchWaitHandler();
            Buttons.AddButton(RecallButtonText, Recall);
        }
        else
        {
            InLocation = false;
            SetMonsterTime();
            Buttons.AddButton(InfoButtonText, Info);
        }
    }

    /// <summary>
    /// Re-schedules itself every 0.2 seconds while RemainingTime is above zero, then writes the
    /// formatted time on every call. The last call therefore shows the value at zero or below.
    /// Requires _monsterCompetitionData to be set.
    /// </summary>
    private void SetMonsterTime()
    {
        if (_monsterCompetitionData.RemainingTime > 0)
        {
            Helper.Wait(0.2f, SetMonsterTime, GetHashCode().ToString(CultureInfo.InvariantCulture));
        }

        MarchTimeLeft = Helper.SecondsToString(_monsterCompetitionData.RemainingTime, " ");
    }

    /// <summary>
    /// Refreshes TimeLeft from the march every 0.3 seconds. Once RemainingTime is 1 or below, it
    /// writes the text once more and stops re-scheduling. It also stops silently when the base Data
    /// or the march is gone.
    /// </summary>
    private void MarchWaitHandler()
    {
        if (Data == null)
        {
            return;
        }

        MarchData march = GetMarch();
        if (march == null)
        {
            return;
        }

        TimeLeft = Helper.SecondsToString(march.RemainingTime, " ");
        if (march.RemainingTime > 1)
        {
            Helper.Wait(0.3f, MarchWaitHandler, "march" + march.GetHashCode());
        }
    }
}
