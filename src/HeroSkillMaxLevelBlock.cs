/*
 * Block showing the current bonus and short description of one hero skill. The level comes from a
 * hero set when SetId is non-zero, otherwise from the hero's own skills. The texts are refreshed
 * on every hero change.
 */
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;
using Data;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;

public class HeroSkillMaxLevelBlock : BaseBlock
{
    private readonly Property<string> _privateCurrentLevelBonusTextProperty = new Property<string>();
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    private int SkillId;
    /// <summary>
    /// CreateControls also sets this from the "setId" panel data; whichever write comes last
    /// decides which set is read.
    /// </summary>
    public int SetId;

    public HeroSkillMaxLevelBlock(string prefabPath = "Hero/HeroSkillMaxLevelBlock")
        : base(prefabPath)
    {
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
        SetId = Data.Get<int>("setId");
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
        // Zero means the hero's own skills. Any other value reads that set's skill levels, and a
        // skill missing from the set counts as level 0.
        if (SetId != 0)
        {
            HeroSetData heroSetData = hero.Sets[SetId];
            if (heroSetData.Skills.ContainsKey(Data.SkillId))
            {
                currLevel = heroSetData.Skills[Data.SkillId];
            }
        }
        else if (hero.Skills.ContainsKey(SkillId))
        {
            currLevel = hero.Skills[SkillId];
        }

        DictionaryInfo.HeroSkill heroSkill = CoreBase.Game.Dictionary.HeroSkills[SkillId];
        // Example: level 4 shows Levels[4].Value; level 0 shows 0.
        float currentBonus = currLevel > 0 ? heroSkill.Levels[currLevel].Value : 0;
        Description = (string) Language.Hero_Skills.Description_short[SkillId];
        // Dungeon map and elixir skills print the raw number; the rest go through the percent
        // formatter.
        if (heroSkill.Type == Dictionary.HeroSkillsType.PlayerHeroDungeonMapsCount || heroSkill.Type == Dictionary.HeroSkillsType.PlayerHeroElixirConsuming)
        {
            CurrentLevelBonusText = currentBonus.ToString();
        }
        else
        {
            CurrentLevelBonusText = Helper.FormatPercent(currentBonus.ToString());
        }
    }

    #endregion
}
