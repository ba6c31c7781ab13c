/*
 * Block listing the level-1 upgrade condition of a hero skill. It asks DataHelper for the
 * condition and adds one requirement row per entry, hiding itself when there are none.
 */
using EZData;
using UnityEngine;

public class HeroSkillRequirementBlock : BaseBlock
{
    private readonly Property<string> _privateRequirementsTextProperty = new Property<string>();

    public HeroSkillRequirementBlock()
        : base("Hero/HeroSkillRequirementBlock")
    {
    }

    public Property<string> RequirementsTextProperty
    {
        get
        {
            return _privateRequirementsTextProperty;
        }
    }

    public string RequirementsText
    {
        get
        {
            return RequirementsTextProperty.GetValue();
        }

        set
        {
            RequirementsTextProperty.SetValue(value);
        }
    }

    public override Transform ContentTransform
    {
        get
        {
            // Points the content at the instance's child named Table instead of the base
            // transform.
            return Instance.transform.Find("Table");
        }
    }

    #region Override methods

    protected override void HeroSkillUpdated()
    {
        base.HeroSkillUpdated();
        // The header is set before the Data check, so it is filled even when there is no panel
        // data.
        RequirementsText = string.Format(Language.PalaceWarrior_AnySkill_Screen.RequirementsForUpgradingSkillUpToLevelN, 1);
        if (Data == null)
        {
            return;
        }

        // Old rows are removed first so that repeated updates do not stack.
        CleanChilds();
        int skillId = Data.SkillId;
        DictionaryInfo.Condition condition = DataHelper.GetHeroSkillUpgradeProblems(skillId, 1, Data.CityId);
        if (condition == null || condition.Requirements.Count == 0)
        {
            Visible = false;
            return;
        }

        foreach (DictionaryInfo.RequirementBase requirement in condition.Requirements)
        {
            // Each row is preceded by a 6-unit spacer.
            AddChild(new VBorderSpacingControl(6));
            AddChild(IoCSetup.Resolve<RequirementBlockItem>(requirement));
        }

        Visible = true;
    }

    #endregion
}
