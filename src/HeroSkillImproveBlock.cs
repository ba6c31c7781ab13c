/*
 * Block offering the next upgrade of one hero skill. It shows the target level, the current and
 * next bonus, the hero's free points of the matching pool, a short description and whether
 * learning is possible. ImproveClick sends the upgrade request and blocks repeat clicks until the
 * next hero change arrives, which also refreshes the texts. When panel data carries a positive
 * "requiredLevel", reaching it closes the panel.
 */
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;

public class HeroSkillImproveBlock : BaseBlock
{
    /// <summary>
    /// Backing Property objects; each public string or bool property below reads and writes one of
    /// them.
    /// </summary>
    private readonly Property<string> _privateBlockCaptionTextProperty = new Property<string>();
    private readonly Property<bool> _privateCanLearnProperty = new Property<bool>();
    private readonly Property<string> _privateCurrentLevelBonusTextProperty = new Property<string>();
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    private readonly Property<string> _privateImproveBtnTextProperty = new Property<string>();
    private readonly Property<string> _privateNextLevelBonusTextProperty = new Property<string>();
    private readonly Property<string> _privatePointsPriceTextProperty = new Property<string>();
    /// <summary>
    /// True while an upgrade request awaits its hero change; stops ImproveClick from sending
    /// duplicates.
    /// </summary>
    private bool heroSkillImproveWaiting;
    /// <summary>
    /// Captured once in CreateControls and used by every later refresh.
    /// </summary>
    private int SkillId;

    public HeroSkillImproveBlock(string prefabPath = "Hero/HeroSkillImproveBlock")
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

    public Property<string> PointsPriceTextProperty
    {
        get
        {
            return _privatePointsPriceTextProperty;
        }
    }

    public string PointsPriceText
    {
        get
        {
            return PointsPriceTextProperty.GetValue();
        }

        set
        {
            PointsPriceTextProperty.SetValue(value);
        }
    }

    public Property<string> ImproveBtnTextProperty
    {
        get
        {
            return _privateImproveBtnTextProperty;
        }
    }

    public string ImproveBtnText
    {
        get
        {
            return ImproveBtnTextProperty.GetValue();
        }

        set
        {
            ImproveBtnTextProperty.SetValue(value);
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

    public Property<bool> CanLearnProperty
    {
        get
        {
            return _privateCanLearnProperty;
        }
    }

    public bool CanLearn
    {
        get
        {
            return CanLearnProperty.GetValue();
        }

        set
        {
            CanLearnProperty.SetValue(value);
        }
    }

    #region Override methods

    protected override void CreateControls()
    {
        base.CreateControls();
        SkillId = Data.SkillId;
        CoreBase.Server.Hero.HeroChanged += HeroChangedHandler;
        UpdateControls();
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Hero.HeroChanged -= HeroChangedHandler;
    }

    #endregion

    #region Virtual methods

    /// <summary>
    /// Triggered when user clicks on improve button
    /// </summary>
    public virtual void ImproveClick()
    {
        // Clicks are ignored until HeroChangedHandler clears the flag.
        if (heroSkillImproveWaiting)
        {
            return;
        }

        heroSkillImproveWaiting = true;
        SoundManager.Instance.PlaySoundByName("skill_up");
        // Uses the ids straight from panel data rather than the cached SkillId field.
        CoreBase.Server.Hero.UpgradeHeroSkill(Data.CityId, Data.SkillId);
    }

    #endregion

    #region Private methods

    private void HeroChangedHandler(UpdateTypes type, Data.HeroEventData data)
    {
        // Any hero change ends the wait, whatever its type.
        heroSkillImproveWaiting = false;
        UpdateControls();
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();
        int currLevel = 0;
        Data.HeroData hero = CoreBase.Game.User.CurrentCity.Hero;
        if (hero.Skills.ContainsKey(SkillId))
        {
            currLevel = hero.Skills[SkillId];
        }

        // Requirements matter only for an unlearned skill; the level-1 check passes when it
        // returns false.
        bool reqOk = currLevel > 0;
        if (!reqOk)
        {
            reqOk = !DataHelper.GetHeroSkillRequirementProblems(SkillId, 1, hero);
        }

        DictionaryInfo.HeroSkill heroSkill = CoreBase.Game.Dictionary.HeroSkills[SkillId];
        float currentBonus = currLevel > 0 ? heroSkill.Levels[currLevel].Value : 0;
        // The next level is capped at MaxLevel. For example, level 3 of 3 keeps 3, so the caption
        // and next bonus repeat the current level.
        int nextLevel = currLevel + 1 < heroSkill.MaxLevel ? currLevel + 1 : heroSkill.MaxLevel;
        float nextBonus = heroSkill.Levels[nextLevel].Value;
        // The caption names the target level, not the current one.
        BlockCaptionText = string.Format(Language.PalaceWarrior_AnySkill_Screen.ImprovementOfSkillUpToLevel, nextLevel);
        // These two skill types show plain counts; all others are formatted as percents.
        if (heroSkill.Type == Dictionary.HeroSkillsType.PlayerHeroDungeonMapsCount || heroSkill.Type == Dictionary.HeroSkillsType.PlayerHeroElixirConsuming)
        {
            // float.ToString uses the current culture's number format.
            CurrentLevelBonusText = currentBonus.ToString();
            NextLevelBonusText = nextBonus.ToString();
        }
        else
        {
            CurrentLevelBonusText = Helper.FormatPercent(currentBonus.ToString());
            NextLevelBonusText = Helper.FormatPercent(nextBonus.ToString());
        }

        ImproveBtnText = Language.Common.Improve;
        // Monster-improvement skills spend the separate monster point pool, so both the shown
        // points and CanLearn follow it.
        if (heroSkill.Category == Dictionary.HeroSkillCategory.HeroMonsterImprovement)
        {
            PointsPriceText = CoreBase.Game.User.CurrentCity.Hero.FreePointsMonster.ToString();
        }
        else
        {
            PointsPriceText = CoreBase.Game.User.CurrentCity.Hero.FreePoints.ToString();
        }

        Description = (string) Language.Hero_Skills.Description_short[SkillId];
        // Computed for the normal pool first, then replaced for monster-improvement skills.
        // Example: level 1 of 5, requirements met, 0 normal and 2 monster points give false for a
        // normal skill and true for a monster one.
        CanLearn = reqOk && currLevel < heroSkill.MaxLevel && CoreBase.Game.User.CurrentCity.Hero.FreePoints > 0;
        if (heroSkill.Category == Dictionary.HeroSkillCategory.HeroMonsterImprovement)
        {
            CanLearn = reqOk && currLevel < heroSkill.MaxLevel && CoreBase.Game.User.CurrentCity.Hero.FreePointsMonster > 0;
        }

        CheckHeroSkillRequirement(currLevel);
    }

    private void CheckHeroSkillRequirement(int currentLevel)
    {
        int requiredLevel = Data.Get<int>("requiredLevel");
        // A value of zero or less skips the check.
        if (requiredLevel > 0)
        {
            // Example: requiredLevel 3 is met once the skill reaches level 3. The wait flag is
            // then left set, so no further upgrade is sent while the panel goes back.
            if (currentLevel >= requiredLevel)
            {
                //Condition is met
                heroSkillImproveWaiting = true;
                PanelManager.Back();
                return;
            }
        }
    }

    #endregion
}
