/*
 * Shows the attack-series state for a monster location: the bonus the hero's next attack would get
 * and a countdown until the series expires. CreateControls fills the captions, then either shows
 * the explanatory empty text (for another kingdom, or when the hero last attacked a different
 * monster) or starts timing through CheckTimeCombo. FrameUpdate calls UpdateTime every frame; it
 * recomputes the remaining seconds from server time and colours the countdown by whether a march
 * could still arrive in time.
 */
using System;
using System.Linq;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldMonsterLocationComboBlock : DialogControl
{
    /// <summary>
    /// Timing state shared by CheckTimeCombo and UpdateTime, all in server-time seconds.
    /// </summary>
    private double _heroLastAttack;
    private double _timeBetweenAttack;
    private double _timeNow;
    private double _timeToEndCombo;
    /// <summary>
    /// Latches to true the first time the remaining time drops below zero; after that, UpdateTime
    /// stops updating the countdown.
    /// </summary>
    private bool _timeEnd;

    #region Fields

    private readonly Property<string> _privateCaptionProperty = new Property<string>();
    private readonly Property<string> _privateBonusCaptionProperty = new Property<string>();
    private readonly Property<string> _privateComboEndCaptionProperty = new Property<string>();
    private readonly Property<string> _privateBonusValueProperty = new Property<string>();
    private readonly Property<string> _privateComboEndValueProperty = new Property<string>();
    private readonly Property<bool> _privateEmptyTextVisibleProperty = new Property<bool>();
    private readonly Property<string> _privateEmptyTextProperty = new Property<string>();

    #endregion

    public WorldMonsterLocationComboBlock()
        : base("World/Monsters/MonsterLocationComboBlock")
    {
    }

    public Property<string> CaptionProperty
    {
        get
        {
            return _privateCaptionProperty;
        }
    }

    public string Caption
    {
        get
        {
            return CaptionProperty.GetValue();
        }
        set
        {
            CaptionProperty.SetValue(value);
        }
    }

    public Property<string> BonusCaptionProperty
    {
        get
        {
            return _privateBonusCaptionProperty;
        }
    }

    public string BonusCaption
    {
        get
        {
            return BonusCaptionProperty.GetValue();
        }
        set
        {
            BonusCaptionProperty.SetValue(value);
        }
    }

    public Property<string> ComboEndCaptionProperty
    {
        get
        {
            return _privateComboEndCaptionProperty;
        }
    }

    public string ComboEndCaption
    {
        get
        {
            return ComboEndCaptionProperty.GetValue();
        }
        set
        {
            ComboEndCaptionProperty.SetValue(value);
        }
    }

    public Property<string> BonusValueProperty
    {
        get
        {
            return _privateBonusValueProperty;
        }
    }

    public string BonusValue
    {
        get
        {
            return BonusValueProperty.GetValue();
        }
        set
        {
            BonusValueProperty.SetValue(value);
        }
    }

    public Property<string> ComboEndValueProperty
    {
        get
        {
            return _privateComboEndValueProperty;
        }
    }

    public string ComboEndValue
    {
        get
        {
            return ComboEndValueProperty.GetValue();
        }
        set
        {
            ComboEndValueProperty.SetValue(value);
        }
    }

    public Property<bool> EmptyTextVisibleProperty
    {
        get
        {
            return _privateEmptyTextVisibleProperty;
        }
    }

    public bool EmptyTextVisible
    {
        get
        {
            return EmptyTextVisibleProperty.GetValue();
        }
        set
        {
            EmptyTextVisibleProperty.SetValue(value);
        }
    }

    public Property<string> EmptyTextProperty
    {
        get
        {
            return _privateEmptyTextProperty;
        }
    }

    public string EmptyText
    {
        get
        {
            return EmptyTextProperty.GetValue();
        }
        set
        {
            EmptyTextProperty.SetValue(value);
        }
    }

    public void DetailBtnClick()
    {
        PanelManager.OpenMiningInfoDialog();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var location = Data.WorldLocation;

        Caption = Language.InvadersReport_Dialog.SerialAttack;

        BonusCaption = Language.InvadersReport_Dialog.BonusForNextAttack;

        ComboEndCaption = Language.InvadersReport_Dialog.LeftTime;

        // The default empty text names the series duration; the other-kingdom branch below
        // replaces it.
        EmptyText = string.Format(Language.InvadersReport_Dialog.SerialAttackIncreaseStats, Helper.SecondsToStringWithout0MinSec(CoreBase.Game.Dictionary.Commons[CommonConstants.AttackSeriesDuration].Value, " "));

        if (!location.IsMyKingdom)
        {
            Caption = Language.InvadersReport_Dialog.CannotAttackInvaders;
            EmptyText = Language.InvadersReport_Dialog.HeroCannotAttackInvaderInAnotherKingdom;
            EmptyTextVisible = true;
            return;
        }

        // The series only applies when all five fields of the hero's last monster attack match
        // this location: kingdom, X, Y, monster id and timer id.
        if (location.Data.KingdomId == CoreBase.Game.User.CurrentCity.Hero.HeroMonsterLastAttack.KingdomId
            && location.Data.Point.X == CoreBase.Game.User.CurrentCity.Hero.HeroMonsterLastAttack.X
            && location.Data.Point.Y == CoreBase.Game.User.CurrentCity.Hero.HeroMonsterLastAttack.Y
            && location.Data.MonsterId == CoreBase.Game.User.CurrentCity.Hero.HeroMonsterLastAttack.MonsterId
            && location.Data.MonsterTimeId == CoreBase.Game.User.CurrentCity.Hero.HeroMonsterLastAttack.TimerId)
        {
            EmptyTextVisible = false;
        }
        else
        {
            EmptyTextVisible = true;
            return;
        }

        CheckTimeCombo();
    }

    private void CheckTimeCombo()
    {
        _heroLastAttack = CoreBase.Game.User.CurrentCity.Hero.HeroMonsterLastAttack.LastAttack;
        _timeBetweenAttack = CoreBase.Game.Dictionary.Commons[CommonConstants.AttackSeriesDuration].Value;
        _timeNow = Math.Round(CoreBase.Game.ServerTime);
        // Remaining seconds: with the last attack at 1000, a duration of 300 and a rounded server
        // time of 1120, 180 seconds remain. A negative value means the series has ended.
        _timeToEndCombo = _heroLastAttack + _timeBetweenAttack - _timeNow;

        if (_timeToEndCombo < 0)
        {
            EmptyTextVisible = true;
        }
        else
        {
            int atkNum = CoreBase.Game.User.CurrentCity.Hero.HeroMonsterLastAttack.AttackQuantity;
            float value = 0;

            // Attack counts with no key in the table use the value of its last entry, as
            // enumerated by Last().
            if (CoreBase.Game.Dictionary.AttackSeriesBonuses.ContainsKey(atkNum))
            {
                value = CoreBase.Game.Dictionary.AttackSeriesBonuses[atkNum];
            }
            else
            {
                value = CoreBase.Game.Dictionary.AttackSeriesBonuses.Last().Value;
            }

            // The value is passed to the percent formatter as a string and prefixed with a plus
            // sign.
            BonusValue = string.Format("+{0}", Helper.FormatPercent(value.ToString()));

            UpdateTime();
        }
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        UpdateTime();
    }

    private void UpdateTime()
    {
        _timeNow = Math.Round(CoreBase.Game.ServerTime);
        _timeToEndCombo = _heroLastAttack + _timeBetweenAttack - _timeNow;

        string color = GetComboEndValueColor();
        // On first expiry the latch is set and CheckTimeCombo runs again so it can react to the
        // ended series; every later call returns in the else branch.
        if (_timeToEndCombo < 0 && !_timeEnd)
        {
            _timeEnd = true;
            CheckTimeCombo();
        }
        else if (_timeEnd)
        {
            return;
        }

        // If a march takes longer than the remaining time, the countdown switches to the colour
        // tag the attack buttons block uses for unaffordable energy. A 200-second march against
        // 180 seconds remaining triggers it.
        if (GetMarchTime() > _timeToEndCombo)
        {
            color = "[B1392A]";
        }

        ComboEndValue = string.Format(color + "{0}" + "[-]", Helper.SecondsToString((float)_timeToEndCombo, " "));
    }

    /// <summary>
    /// Computed with no hero data and fixed arguments, unlike the attack buttons block, which
    /// passes the hero and the world size constant.
    /// </summary>
    private int GetMarchTime()
    {
        return DataHelper.CalculateMarchTime(Data.CityId, Data.WorldLocationPoint, 2.85, MarchType.Monster, null, LocationType.Monster, false);
    }

    /// <summary>
    /// Default countdown colour tag; subclasses can override it.
    /// </summary>
    protected virtual string GetComboEndValueColor()
    {
        return "[6B3005]";
    }
}
