/*
 * Abstract description block for one hero skill. It shows the skill's current bonus, the gain at
 * the next level and a level line supplied by a subclass, and refreshes whenever the server
 * reports a hero change.
 */
using EZData;
using Braredex.Vikings.Server.API;

public abstract class HeroSkillDescriptionBlock : DescriptionBlock
{
    protected int SkillId;

    /// <summary>
    /// A null or empty prefab falls back to the default hero skill block.
    /// </summary>
    protected HeroSkillDescriptionBlock(string prefab = null)
        : base(!string.IsNullOrEmpty(prefab) ? prefab : "Hero/HeroSkillDescriptionBlock")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsLock = false;
        // Read before UpdateControls, which looks the skill up by this field.
        SkillId = Data.SkillId;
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
        int currLevel = 0;
        Data.HeroData hero = CoreBase.Game.User.CurrentCity.Hero;
        if (hero.Skills.ContainsKey(SkillId))
        {
            currLevel = hero.Skills[SkillId];
        }

        DictionaryInfo.HeroSkill heroSkill = CoreBase.Game.Dictionary.HeroSkills[SkillId];
        // An unlearned skill counts as bonus 0.
        float currentBonus = currLevel > 0 ? heroSkill.Levels[currLevel].Value : 0;
        // Capped at MaxLevel: with a maximum of 5, level 4 gives 5 and level 5 stays 5, so the
        // shown gain becomes zero.
        int nextLevel = currLevel + 1 < heroSkill.MaxLevel ? currLevel + 1 : heroSkill.MaxLevel;
        AdditionalInfo = GetAdditionalInfoString(currLevel, heroSkill.MaxLevel);
        AdditionalInfoVisibility = true;
        if (CoreBase.Game.Dictionary.HeroSkills[SkillId].Icon != null)
        {
            SetImage(BuildingImageProperty, CoreBase.Game.Dictionary.HeroSkills[SkillId].Icon);
        }

        Description = string.Format((string) Language.Hero_Skills.Description[SkillId], currentBonus, heroSkill.Levels[nextLevel].Value - currentBonus);
    }

    protected abstract string GetAdditionalInfoString(int currentLevel, int maxLevel);
}
