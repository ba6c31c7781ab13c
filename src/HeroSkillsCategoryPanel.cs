/*
 * Hero skills window with two tabs, one for the main skill tree and one for the monster skill
 * tree, both built for the "setId" from panel data. A click on a skill in either tree opens a
 * details panel. It is the plain one when setId is zero or less; otherwise it is the set variant
 * carrying the "notEditable" flag and set id. A stored "tabIndex" preselects a tab.
 */
using UnityEngine;

public class HeroSkillsCategoryPanel : CaptionPanel
{
    protected TabControl _tab;

    #region Virtual methods

    protected virtual void TopBorder()
    {
    }

    /// <summary>
    /// Names the counter sprite of each tab; subclasses can override it.
    /// </summary>
    protected virtual string SetIconsName(bool isMonster)
    {
        return isMonster ? "green_1" : "blue_1";
    }

    #endregion

    #region Override methods

    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.PalaceWarrior_HeroSkills_Screen.Win_Name;
        DontCleanPanel = true;
        _tab = new TabControl("HeroSKillsTabButton", "TabControl");
        AddChild(_tab);
        TopBorder();
        int setId = Data.Get<int>("setId");
        SkillTreeItem heroResearchControl = IoCSetup.Resolve<SkillTreeItem>("Hero/Tree/HeroSkillsTree", false, setId);
        heroResearchControl.Clicked += ClickedHandler;
        TabButton newTab = CreateTab(heroResearchControl, Language.PalaceWarrior_HeroSkills_Screen.TabMainSkills, TabButtonIcons.NormalSkills, SetIconsName(false));
        // Each tree keeps a reference to its own tab button.
        heroResearchControl.TreeTabButton = newTab;
        heroResearchControl = IoCSetup.Resolve<SkillTreeItem>("Hero/Tree/HeroSkillsTreeMonster", true, setId);
        heroResearchControl.Clicked += ClickedHandler;
        newTab = CreateTab(heroResearchControl, Language.PalaceWarrior_HeroSkills_Screen.TabInvadersSkills, TabButtonIcons.MonsterSkills, SetIconsName(true));
        heroResearchControl.TreeTabButton = newTab;
        // Called only on the monster tree, after its tab button is assigned.
        heroResearchControl.UpdatePoints();
        // Without a stored index, the tab control keeps its default selection.
        if (Data.Contain("tabIndex"))
        {
            _tab.SetSelectedIndex(Data.Get<int>("tabIndex"));
        }
    }

    private TabButton CreateTab(DynamicControl tabContent, string tabName, string spriteIcon, string counterSpriteIcon)
    {
        // Returns null if called before the tab control exists.
        if (_tab == null)
        {
            return null;
        }

        TabButton tabButton = _tab.AddTab(tabContent, spriteIcon);
        tabButton.Text = tabName;
        tabButton.CounterSpriteIcon = counterSpriteIcon;
        return tabButton;
    }

    #endregion

    #region Private methods

    private void ClickedHandler(int skillId)
    {
        int setId = Data.Get<int>("setId");
        if (setId <= 0)
        {
            PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroSkillDetailsPanel>(), new PanelData
                {
                    CityId = Data.CityId,
                    SkillId = skillId
                });
        }
        else
        {
            PanelData data = new PanelData
            {
                CityId = Data.CityId,
                SkillId = skillId
            };
            // Both values are copied from this panel's data so the set details view opens in the
            // same mode.
            data.Set("notEditable", Data.Get<bool>("notEditable"));
            data.Set("setId", Data.Get<int>("setId"));
            PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroSetSkillDetailsPanel>(), data);
        }
    }

    #endregion
}
