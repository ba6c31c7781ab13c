/// <summary>
/// Hero skills window with a single main skill tree; clicking a skill opens the skill details panel
/// for it.
/// </summary>
public class HeroSkillsPanel : CaptionPanel
{
    private SkillTreeItem _researchContent;

    #region Override methods

    protected override void CreateControls()
    {
        base.CreateControls();
        DontCleanPanel = true;
        Caption = Language.PalaceWarrior_HeroSkills_Screen.Win_Name;
        _researchContent = IoCSetup.Resolve<SkillTreeItem>("Hero/HeroSkillsTree", false);
        _researchContent.Clicked += ClickedHandler;
        AddChild(_researchContent);
    }

    /// <summary>
    /// Passes the current city id along with the clicked skill id.
    /// </summary>
    private void ClickedHandler(int skillId)
    {
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroSkillDetailsPanel>(), new PanelData
        {
            CityId = Data.CityId,
            SkillId = skillId
        });
    }

    #endregion
}
