/*
 * Describes one hero skill within one hero set. It reads the skill id and "setId" from Data and
 * shows the current level out of the maximum, the skill icon, and a description built from the
 * current bonus and the gain at the next level. It subscribes to HeroChanged after the first draw
 * so every hero update redraws the block. Clean removes that subscription.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using System.Collections.Generic;

public class HeroSetSkillDescriptionBlock : DescriptionBlock
{
    private int _skillId;
    private int _setId;

    /// <summary>
    /// The constructor is protected, so instances come from a subclass or the IoC container, as
    /// HeroSetSkillDetailsContent resolves it.
    /// </summary>
    protected HeroSetSkillDescriptionBlock() : base("Hero/HeroSkillDescriptionBlock")
    {
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Hero.HeroChanged -= HeroChangedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsLock = false;
        _skillId = Data.SkillId;
        _setId = Data.Get<int>("setId");
        
        UpdateControls();
        // Subscribed only after the first UpdateControls so the initial draw happens once. Clean
        // must unsubscribe, or the handler keeps firing on a discarded block.
        CoreBase.Server.Hero.HeroChanged += HeroChangedHandler;
    }
    
    protected override void UpdateControls()
    {
        int skillLevel = 0;
        var hero = CoreBase.Game.User.CurrentCity.Hero;
        var heroSet = hero.Sets[_setId];
        if (heroSet.Skills.ContainsKey(_skillId))
        {
            skillLevel = heroSet.Skills[_skillId];
        }
        var skillDictionary = CoreBase.Game.Dictionary.HeroSkills[_skillId];
        // A skill the set does not contain counts as level 0 and gives a bonus of 0.
        float bonus = skillLevel > 0 ? skillDictionary.Levels[skillLevel].Value : 0;
        // The next level is capped at the maximum. For example, level 3 of 10 gives 4, while level
        // 10 of 10 gives 10.
        int levelToShowTooltip = skillLevel + 1 < skillDictionary.MaxLevel
            ? skillLevel + 1
            : skillDictionary.MaxLevel;

        AdditionalInfo = GetAdditionalInfoString(skillLevel, skillDictionary.MaxLevel);
        AdditionalInfoVisibility = true;

        if (CoreBase.Game.Dictionary.HeroSkills[_skillId].Icon != null)
            SetImage(BuildingImageProperty, CoreBase.Game.Dictionary.HeroSkills[_skillId].Icon, false);

        // The second argument is the gain from the next level. For example, if level 2 gives 5 and
        // level 3 gives 8, the values are 5 and 3. At the maximum level both lookups hit the same
        // entry, so the gain is 0.
        Description = string.Format(Language.Hero_Skills.Description[_skillId], bonus,
                                    skillDictionary.Levels[levelToShowTooltip].Value - bonus);
    }

    protected virtual string GetAdditionalInfoString(int currentLevel, int maxLevel)
    {
        return string.Format(Language.PalaceWarrior_AnySkill_Screen.Level3Of10, currentLevel, maxLevel);
    }

    private void HeroChangedHandler(UpdateTypes type, Data.HeroEventData data)
    {
        UpdateControls();
    }
}
