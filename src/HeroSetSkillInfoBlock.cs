/// <summary>
/// Shows the caption, current bonus and short description for the skill in Data.SkillId within the
/// set given by "setId". UpdateControls returns early, leaving the texts unset, when setId is 0 or
/// less. The level is 0 when the set lacks the skill. The bonus is that level's value. The caption
/// level is the next level capped at the maximum, so level 3 of 10 gives 4 and level 10 of 10 gives
/// 10. Chronography and ChronographyUnit bonuses show as plain numbers, and every other type goes
/// through Helper.FormatPercent. CreateControls runs one update, and this class does not subscribe
/// to hero changes itself.
/// </summary>
public class HeroSetSkillInfoBlock : DynamicControl
{
    public HeroSetSkillInfoBlock() : base("Hero/HeroSets/HeroSetSkillInfoBlock")
    {
    }

    #region bindable properties

    private readonly EZData.Property<string> _privateBlockCaptionTextProperty = new EZData.Property<string>();

    public EZData.Property<string> BlockCaptionTextProperty
    {
        get { return _privateBlockCaptionTextProperty; }
    }

    public string BlockCaptionText
    {
        get { return BlockCaptionTextProperty.GetValue(); }
        set { BlockCaptionTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateCurrentLevelBonusTextProperty = new EZData.Property<string>();

    public EZData.Property<string> CurrentLevelBonusTextProperty
    {
        get { return _privateCurrentLevelBonusTextProperty; }
    }

    public string CurrentLevelBonusText
    {
        get { return CurrentLevelBonusTextProperty.GetValue(); }
        set { CurrentLevelBonusTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

    public EZData.Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();
        UpdateControls();
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        int skillLevel = 0;

        int setId = Data.Get<int>("setId");
        if (setId <= 0) return;

        var hero = CoreBase.Game.User.CurrentCity.Hero;
        var heroSet = hero.Sets[setId];
        if (heroSet.Skills.ContainsKey(Data.SkillId))
        {
            skillLevel = heroSet.Skills[Data.SkillId];
        }

        var skillDictionary = CoreBase.Game.Dictionary.HeroSkills[Data.SkillId];
        float bonus = skillLevel > 0 ? skillDictionary.Levels[skillLevel].Value : 0;
        int levelToShowTooltip = skillLevel + 1 < skillDictionary.MaxLevel
            ? skillLevel + 1
            : skillDictionary.MaxLevel;

        BlockCaptionText = string.Format(Language.PalaceWarrior_AnySkill_Screen.ImprovementOfSkillUpToLevel,
                                         levelToShowTooltip);
        
        if (skillDictionary.Type == Braredex.Vikings.Server.API.Dictionary.HeroSkillsType.Chronography || 
            skillDictionary.Type == Braredex.Vikings.Server.API.Dictionary.HeroSkillsType.ChronographyUnit)
        {
            CurrentLevelBonusText = string.Format("{0}", bonus);
        }
        else
        {
            CurrentLevelBonusText = Helper.FormatPercent(string.Format("{0}", bonus));
        }

        Description = Language.Hero_Skills.Description_short[Data.SkillId];
    }
}
