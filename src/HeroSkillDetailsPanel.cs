/// <summary>
/// Caption panel for one skill: the caption is the skill's localized name and the body is the
/// details content resolved from the container, added after an overridable top-border hook.
/// </summary>
public class HeroSkillDetailsPanel : CaptionPanel
{
    private int SkillId;

    #region Override methods

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;
        SkillId = Data.SkillId;
        Caption = (string) Language.Hero_Skills.Name[SkillId];
        TopBorder();
        AddChild(IoCSetup.Resolve<HeroSkillDetailsContent>());
    }

    #endregion

    #region Virtual methpds

    protected virtual void TopBorder()
    {
    }

    #endregion
}
