/*
 * Block for a skill whose next level is shown while the hero lacks free points. It displays the
 * target level, the current and next bonus and a short description. All values are recomputed from
 * the hero's own skill levels on every hero change.
 */
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;

public class HeroSkillNoPointsBlock : BaseBlock
{
    /// <summary>
    /// Backing Property objects for the four texts; the public properties below only read and write
    /// their values.
    /// </summary>
    private readonly Property<string> _privateBlockCaptionTextProperty = new Property<string>();
    private readonly Property<string> _privateCurrentLevelBonusTextProperty = new Property<string>();
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    private readonly Property<string> _privateNextLevelBonusTextProperty = new Property<string>();
    /// <summary>
    /// Refreshed from panel data at the start of every UpdateControls, since CreateControls does
    /// not set it.
    /// </summary>
    private int SkillId;

    public HeroSkillNoPointsBlock(string prefabPath = "Hero/HeroSkillNoPointsBlock")
        : base(prefabPath)
    {
    }

    public Property<string> BlockCaptionTextProperty
    {
        get
        {
            return _privateBlockCaptionTextProperty;
        }
    }

    public string BlockCaptionText
    {
        get
        {
            return BlockCaptionTextProperty.GetValue();
        }

        set
        {
            BlockCaptionTextProperty.SetValue(value);
        }
    }

    public Property<string> CurrentLevelBonusTextProperty
    {
        get
        {
            return _privateCurrentLevelBonusTextProperty;
        }
    }

    public string CurrentLevelBonusText
    {
        get
        {
            return CurrentLevelBonusTextProperty.GetValue();
        }

        set
        {
            CurrentLevelBonusTextProperty.SetValue(value);
        }
    }

    public Property<string> NextLevelBonusTextProperty
    {
        get
        {
            return _privateNextLevelBonusTextProperty;
        }
    }

    public string NextLevelBonusText
    {
        get
        {
            return NextLevelBonusTextProperty.GetValue();
        }

        set
        {
            NextLevelBonusTextProperty.SetValue(value);
        }
    }

    public Property<string> DescriptionProperty
    {
        get
        {
            return _privateDescriptionProperty;
        }
    }

    public string Description
    {
        get
        {
            return DescriptionProperty.GetValue();
        }

        set
        {
            DescriptionProperty.SetValue(value);
        }
    }

    #region Override methods

    protected override void CreateControls()
    {
        base.CreateControls();
        // The refresh runs before subscribing, so the first texts reflect the state at creation.
        UpdateControls();
        CoreBase.Server.Hero.HeroChanged += HeroChangedHandler;
    }

    private void HeroChangedHandler(UpdateTypes type, Data.HeroEventData data)
    {
        UpdateControls();
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Hero.HeroChanged -= HeroChangedHandler;
    }

    protected override void UpdateControls()
    {
        SkillId = Data.SkillId;
        int currLevel = 0;
        Data.HeroData hero = CoreBase.Game.User.CurrentCity.Hero;
        // An unlearned skill is level 0.
        if (hero.Skills.ContainsKey(SkillId))
        {
            currLevel = hero.Skills[SkillId];
        }

        DictionaryInfo.HeroSkill heroSkill = CoreBase.Game.Dictionary.HeroSkills[SkillId];
        // A level-0 skill has bonus 0 rather than a Levels entry.
        float currentBonus = currLevel > 0 ? heroSkill.Levels[currLevel].Value : 0;
        // Example with MaxLevel 5: level 0 targets 1, level 2 targets 3, and level 5 stays at 5.
        int nextLevel = currLevel + 1 < heroSkill.MaxLevel ? currLevel + 1 : heroSkill.MaxLevel;
        // Read for the capped target level, so at the maximum the next bonus equals the current
        // one.
        float nextBonus = heroSkill.Levels[nextLevel].Value;
        // The caption shows the target level computed above.
        BlockCaptionText = string.Format(Language.PalaceWarrior_AnySkill_Screen.ImprovementOfSkillUpToLevel, nextLevel);
        Description = (string) Language.Hero_Skills.Description_short[SkillId];
        // These two types are counts and print as plain numbers; all other types print as percents
        // through Helper.FormatPercent.
        if (heroSkill.Type == Dictionary.HeroSkillsType.PlayerHeroDungeonMapsCount || heroSkill.Type == Dictionary.HeroSkillsType.PlayerHeroElixirConsuming)
        {
            CurrentLevelBonusText = currentBonus.ToString();
            NextLevelBonusText = nextBonus.ToString();
        }
        else
        {
            CurrentLevelBonusText = Helper.FormatPercent(currentBonus.ToString());
            NextLevelBonusText = Helper.FormatPercent(nextBonus.ToString());
        }
    }

    #endregion
}
