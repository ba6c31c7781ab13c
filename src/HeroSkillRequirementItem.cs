/*
 * One requirement row naming a prerequisite skill and the level it needs, with that skill's icon
 * when the dictionary has one.
 */
using EZData;
using UnityEngine;

public class HeroSkillRequirementItem : BaseBlock
{
    /// <summary>
    /// Given at construction and never replaced; CreateControls reads its SkillId and Level.
    /// </summary>
    private readonly DictionaryInfo.HeroSkillRequirement _requirement;
    private readonly Property<UnityEngine.Texture2D> _privateIconImageProperty = new Property<UnityEngine.Texture2D>();
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public HeroSkillRequirementItem(DictionaryInfo.HeroSkillRequirement requirement)
        : base("Hero/HeroSkillRequirementItem")
    {
        _requirement = requirement;
    }

    public Property<UnityEngine.Texture2D> IconImageProperty
    {
        get
        {
            return _privateIconImageProperty;
        }
    }

    public UnityEngine.Texture2D IconImage
    {
        get
        {
            return IconImageProperty.GetValue();
        }

        set
        {
            IconImageProperty.SetValue(value);
        }
    }

    public Property<string> TextProperty
    {
        get
        {
            return _privateTextProperty;
        }
    }

    public string Text
    {
        get
        {
            return TextProperty.GetValue();
        }

        set
        {
            TextProperty.SetValue(value);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Looks up the required skill, not the skill being viewed.
        DictionaryInfo.HeroSkill hs = CoreBase.Game.Dictionary.HeroSkills[_requirement.SkillId];
        // Formats the name, then the level and level word in parentheses. For example, name
        // "Archery", level 2 and word "Level" give "Archery (2 Level)".
        Text = string.Format("{0} ({1} {2})", Language.Hero_Skills.Name[_requirement.SkillId].Value, _requirement.Level, Language.PalaceWarrior_AnySkill_Screen.Level);
        // Without an icon, the image property is left unset.
        if (hs.Icon != null)
        {
            SetImage(IconImageProperty, hs.Icon);
        }
    }
}
