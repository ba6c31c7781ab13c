/*
 * Caption panel titled with the localized name of the skill in Data.SkillId, holding a resolved
 * HeroSetSkillDetailsContent. TopBorder is an empty virtual hook called before the caption is set.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class HeroSetSkillDetailsPanel : CaptionPanel
{
    public HeroSetSkillDetailsPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;
        TopBorder();

        Caption = Language.Hero_Skills.Name[Data.SkillId];

        AddChild(IoCSetup.Resolve<HeroSetSkillDetailsContent>());
    }

    protected virtual void TopBorder()
    {
    }
}
