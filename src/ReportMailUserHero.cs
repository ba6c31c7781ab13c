/*
 * Fills the hero section of a battle report for one side, chosen by the side flag. CreateControls
 * picks the party and finds its hero, falling back to the same user's reinforcement hero on the
 * defending side. It then sets the phantom picture, name, level and an experience bar, or shows a
 * missing-hero message. InitEnemyMarker runs first and sets IsEnemyKingdom by comparing the
 * phantom city state of the two sides. All display values live in EZData properties paired with
 * plain accessors, and the two protected virtual methods let subclasses change how the experience
 * text is formatted.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class ReportMailUserHero : ReportMailBattlePartyBlock
{
    /// <summary>
    /// The victory flag from the constructor; it is applied to the base Victory property only in
    /// CreateControls.
    /// </summary>
    private readonly bool _victory;

    public ReportMailUserHero(bool attacker, bool victory, bool reinforce = false)
        : base(attacker, "UserHero")
    {
        _victory = victory;
        // IsAloneBlock is set true for every instance of this block.
        IsAloneBlock = true;
    }

    #region Properties



    /// <summary>
    /// Backing properties; each one pairs with a public Property getter and a value accessor below.
    /// </summary>
    private readonly EZData.Property<int> _privateLevelProperty = new EZData.Property<int>();
    private readonly EZData.Property<string> _privateXpLabelProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateXpProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateXpDeltaProperty = new EZData.Property<string>();
    private readonly EZData.Property<float> _privateScrollValueFirstProperty = new EZData.Property<float>();
    private readonly EZData.Property<float> _privateScrollValueSecondProperty = new EZData.Property<float>();
    private readonly EZData.Property<string> _privateLevelFirstProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateLevelSecondProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateLevelCenterProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateHeroExistsProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateFantomVisibleProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateIsEnemyKingdomProperty = new EZData.Property<bool>();

    private readonly EZData.Property<bool> _privateIsAloneBlockProperty = new EZData.Property<bool>();

    public EZData.Property<int> LevelProperty
    {
        get
        {
            return _privateLevelProperty;
        }
    }
    
    public int Level
    {
        get
        {
            return LevelProperty.GetValue();
        }
        set
        {
            LevelProperty.SetValue(value);
        }
    }
    
    public EZData.Property<string> XpLabelProperty
    {
        get
        {
            return _privateXpLabelProperty;
        }
    }
    
    public string XpLabel
    {
        get
        {
            return XpLabelProperty.GetValue();
        }
        set
        {
            XpLabelProperty.SetValue(value);
        }
    }
    
    public EZData.Property<string> XpProperty
    {
        get
        {
            return _privateXpProperty;
        }
    }
    
    public string Xp
    {
        get
        {
            return XpProperty.GetValue();
        }
        set
        {
            XpProperty.SetValue(value);
        }
    }
    
    public EZData.Property<string> XpDeltaProperty
    {
        get
        {
            return _privateXpDeltaProperty;
        }
    }
    
    public string XpDelta
    {
        get
        {
            return XpDeltaProperty.GetValue();
        }
        set
        {
            XpDeltaProperty.SetValue(value);
        }
    }
    
    public EZData.Property<float> ScrollValueFirstProperty
    {
        get
        {
            return _privateScrollValueFirstProperty;
        }
    }
    
    public float ScrollValueFirst
    {
        get
        {
            return ScrollValueFirstProperty.GetValue();
        }
        set
        {
            ScrollValueFirstProperty.SetValue(value);
        }
    }
    
    public EZData.Property<float> ScrollValueSecondProperty
    {
        get
        {
            return _privateScrollValueSecondProperty;
        }
    }
    
    public float ScrollValueSecond
    {
        get
        {
            return ScrollValueSecondProperty.GetValue();
        }
        set
        {
            ScrollValueSecondProperty.SetValue(value);
        }
    }
    
    public EZData.Property<string> LevelFirstProperty
    {
        get
        {
            return _privateLevelFirstProperty;
        }
    }
    
    public string LevelFirst
    {
        get
        {
            return LevelFirstProperty.GetValue();
        }
        set
        {
            LevelFirstProperty.SetValue(value);
        }
    }
    
    public EZData.Property<string> LevelSecondProperty
    {
        get
        {
            return _privateLevelSecondProperty;
        }
    }
    
    public string LevelSecond
    {
        get
        {
            return LevelSecondProperty.GetValue();
        }
        set
        {
            LevelSecondProperty.SetValue(value);
        }
    }
    
    public EZData.Property<string> LevelCenterProperty
    {
        get
        {
            return _privateLevelCenterProperty;
        }
    }
    
    public string LevelCenter
    {
        get
        {
            return LevelCenterProperty.GetValue();
        }
        set
        {
            LevelCenterProperty.SetValue(value);
        }
    }
    
    public EZData.Property<bool> HeroExistsProperty
    {
        get
        {
            return _privateHeroExistsProperty;
        }
    }
    
    public bool HeroExists
    {
        get
        {
            return HeroExistsProperty.GetValue();
        }
        set
        {
            HeroExistsProperty.SetValue(value);
        }
    }
    
    public EZData.Property<bool> FantomVisibleProperty
    {
        get
        {
            return _privateFantomVisibleProperty;
        }
    }
    
    public bool FantomVisible
    {
        get
        {
            return FantomVisibleProperty.GetValue();
        }
        set
        {
            FantomVisibleProperty.SetValue(value);
        }
    }
    
    public EZData.Property<bool> IsEnemyKingdomProperty
    {
        get
        {
            return _privateIsEnemyKingdomProperty;
        }
    }
    
    public bool IsEnemyKingdom
    {
        get
        {
            return IsEnemyKingdomProperty.GetValue();
        }
        set
        {
            IsEnemyKingdomProperty.SetValue(value);
        }
    }
    
    public EZData.Property<bool> IsAloneBlockProperty
    {
        get
        {
            return _privateIsAloneBlockProperty;
        }
    }
    
    public bool IsAloneBlock
    {
        get
        {
            return IsAloneBlockProperty.GetValue();
        }
        set
        {
            IsAloneBlockProperty.SetValue(value);
        }
    }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();
        // base.CreateControls runs first, and only then is the stored victory flag pushed into the
        // bound property.
        Victory = _victory;
        ActionText = Language.ReportsMoreDetailed_Dialogs.Hero;

        // Runs before the party and hero lookup; it reads Battle and Party, not _hero.
        InitEnemyMarker();

        // On the attacking side, the current user's own entry among the attacking parties is
        // preferred, so with several attacking parties the viewer's own entry is used. The main
        // attacking party is the fallback when the viewer is not among them. The defending side
        // always uses Battle.Defender.
        var party = _attacker ?
            (Battle.Attackers.Find(p => p.User.Id == CoreBase.Game.User.Id) ?? Battle.Attacker) : Battle.Defender;

        _hero = party.Hero;

        if (Battle != null)
        {
            // A defender without a hero may still have one in a reinforcement sent by the same
            // user, and the first such reinforcement with a hero wins. The attacking side gets no
            // such fallback.
            if (_hero == null && !_attacker)
            {
                for (int i = 0; i < Battle.Reinforces.Count; i++)
                {
                    if (Battle.Reinforces[i].User.Id != party.User.Id)
                        continue;
                    if (Battle.Reinforces[i].Hero != null)
                    {
                        _hero = Battle.Reinforces[i].Hero;
                        break;
                    }
                }
            }
        }

        HeroExists = _hero != null;

        if (_hero != null)
        {
            // The phantom marker is shown when the hero has a positive FantomId.
            FantomVisible = _hero.FantomId > 0;

            if (Battle != null)
            {
                var fantom = FantomVisible;
                // When the hero is not a phantom, a BlackCrowsForSpying bonus on this side's main
                // party also counts; the search stops at the first match.
                if (!fantom)
                {
                    var bonuses = _attacker ? Battle.Attacker.Bonuses.List : Battle.Defender.Bonuses.List;
                    for (int i = 0; i < bonuses.Count; i++)
                    {
                        if (bonuses[i].Id != BonusId.BlackCrowsForSpying)
                            continue;
                        fantom = true;
                        break;
                    }
                }

                if (fantom)
                {
                    // The picture appears only when this side's main party belongs to the current
                    // user; an enemy's phantom or bonus leaves ShowPict unchanged.
                    if ((_attacker && Battle.Attacker.User.Id == CoreBase.Game.User.Id) ||
                        (!_attacker && Battle.Defender.User.Id == CoreBase.Game.User.Id))
                    {
                        ShowPict = true;
                    }
                }
            }

            AddHeroAvatar();
            Nickname = _hero.Name;
            Level = _hero.Level;
            XpLabel = Language.Common.Experience;

            var xpStr = Helper.FormatNumberWithSeparator(_hero.Xp, ",", false);
            var xpDeltaStr = Helper.FormatNumberWithSeparator(_hero.ReceiveXp, ",", false);

            var levels = CoreBase.Game.Dictionary.HeroLevels;
            int maxXp;

            // All three level labels are cleared first, so only the labels set by the branch below
            // end up non-empty: LevelCenter at the maximum level, LevelFirst and LevelSecond
            // otherwise.
            LevelFirst = string.Empty;
            LevelSecond = string.Empty;
            LevelCenter = string.Empty;

            // The bar's threshold is the entry for the next level; when there is none, the entry
            // keyed by levels.Count, treated as the highest level, is used instead.
            if (levels.ContainsKey(_hero.Level + 1))
            {
                maxXp = levels[_hero.Level + 1].Xp;
            }
            else
            {
                maxXp = levels[levels.Count].Xp;
            }

            // The maximum-level case: with 10 level entries and a level-10 hero, 11 > 10, so the
            // text shows the maximum marker, both bars are full and only the centre label is set.
            if (_hero.Level + 1 > levels.Count)
            {
                SetHeroExpMaximumText();
                ScrollValueFirst = 1;
                ScrollValueSecond = 1;
                LevelCenter = Language.ReportsMoreDetailed_Dialogs.Level + _hero.Level;
            }
            else
            {
                SetHeroXpStringFormat();
                LevelFirst = Language.ReportsMoreDetailed_Dialogs.Level + _hero.Level;
                LevelSecond = Language.ReportsMoreDetailed_Dialogs.Level + (_hero.Level + 1);
                // The bar values are ratios to the next-level threshold: the first uses current
                // plus received experience, the second uses current minus received.
                ScrollValueFirst = (_hero.Xp + _hero.ReceiveXp) / maxXp;
                ScrollValueSecond = (_hero.Xp - _hero.ReceiveXp) / maxXp;
            }

        }
        else
        {
            // With no hero found, only HeroExists (false) and this message are set, and the level
            // and experience properties are left untouched.
            Message = Language.ReportsMoreDetailed_Dialogs.HeroIsMissing;
        }
    }

    /// <summary>
    /// Builds the current experience in bracketed tag markup, followed by a second tagged segment
    /// "(+received)" only when received experience is positive; numbers are formatted with ","
    /// passed as the separator.
    /// </summary>
    protected virtual void SetHeroXpStringFormat()
    {
        Xp = _hero.ReceiveXp > 0
        ? string.Format("[FFBD30]{0}[-][00D947] (+{1})[-]", Helper.FormatNumberWithSeparator(_hero.Xp, ",", false), Helper.FormatNumberWithSeparator(_hero.ReceiveXp, ",", false))
        : string.Format("[FFBD30]{0}[-]", Helper.FormatNumberWithSeparator(_hero.Xp, ",", false));
    }

    /// <summary>
    /// Used in place of the numeric text once the hero has no next level.
    /// </summary>
    protected virtual void SetHeroExpMaximumText()
    {
        Xp = "[FFBD30]" + Language.Common.Maximum + "[-]";
    }

    /// <summary>
    /// Sets IsEnemyKingdom only when exactly one of the two compared users has a CityPhantom. In
    /// attack, scout and spy mails the check runs for the defending block against the main
    /// attacking party; in defence, scout-attack and spy-attack mails it runs for the attacking
    /// block against the defender. Other mail types, a null Battle, or the opposite block leave the
    /// flag as it was.
    /// </summary>
    private void InitEnemyMarker()
    {
        if(Battle == null)
            return;
        switch (Battle.Type)
        {
            case BattleMailType.AttackMail:
            case BattleMailType.ScoutMail:
            case BattleMailType.SpyMail:
                if (!_attacker)
                {
                    // An either-or test: it is true when one side has a phantom city and the other
                    // has none, and false when both or neither do.
                    if ( (Battle.Attacker.User.CityPhantom != null && Party.User.CityPhantom == null) ||
                        (Battle.Attacker.User.CityPhantom == null && Party.User.CityPhantom != null))
                    {
                        IsEnemyKingdom = true;
                    }
                }
                break;

            case BattleMailType.DefenceMail:
            case BattleMailType.ScoutAttackMail:
            case BattleMailType.SpyAttackMail:
                if (_attacker)
                {
                    if ( (Battle.Defender.User.CityPhantom != null && Party.User.CityPhantom == null) ||
                        (Battle.Defender.User.CityPhantom == null && Party.User.CityPhantom != null))
                    {
                        IsEnemyKingdom = true;
                    }
                }
                break;
        }
    }

}
