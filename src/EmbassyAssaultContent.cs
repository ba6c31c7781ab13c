/*
 * Shows the city's assault-team list inside a building panel; clicking an entry plays a click
 * sound and opens the reinforcement details panel. Back shows the tab strip again.
 */
using Data;
using EZData;

public class EmbassyAssaultContent : BuildingContentControl
{
    private readonly TabControl _tabControl;
    private EmbassyClassListContent _listClass;
    private EmbassyItemSelectedContent _selectedDefence;

    public EmbassyAssaultContent(TabControl tabControl, string prefab = "EmptyControlWithBackground") : base(prefab)
    {
        _tabControl = tabControl;
    }

    private CaptionPanel CaptionPanel
    {
        get { return ParentPanel as CaptionPanel; }
    }

    /// <summary>
    /// With no selected entry it shows the tabs and returns false so the caller handles the back
    /// step; otherwise it cleans the selection, shows the list again and refreshes the caption.
    /// </summary>
    public override bool Back()
    {
        if (_selectedDefence == null)
        {
            SetTabsVisibility(true);
            return false;
        }

        if (_selectedDefence != null)
            _selectedDefence.Clean();
        _selectedDefence = null;

        SetTabsVisibility(true);
        _listClass.Visible = true;
        UpdateCaption();
        return true;
    }

    public void SelectDefence(ReinforceData reinforce)
    {
        PanelManager.OpenEmbassyReinforceDetails(reinforce, true, false, true);
    }

    /// <summary>
    /// Does nothing without a CaptionPanel parent, and only changes the caption while an entry is
    /// selected.
    /// </summary>
    public void UpdateCaption()
    {
        CaptionPanel panel = CaptionPanel;
        if (panel == null)
            return;
        if (_selectedDefence != null)
        {
            panel.Caption = Language.Embassy_Dialog.Connected_Win_Name;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The true argument lines up with the list's showAssaultTeams constructor parameter, so
        // assault teams are listed instead of ordinary reinforcements.
        _listClass = IoCSetup.Resolve<EmbassyClassListContent>(true);
        _listClass.Clicked += DefenceClickedHandler;
        AddChild(_listClass);
        UpdateCaption();
    }

    private void DefenceClickedHandler(ReinforceData reinforce)
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        SelectDefence(reinforce);
    }

    private void SetTabsVisibility(bool value)
    {
        if (_tabControl != null)
            _tabControl.SetTabsVisibility(value);
    }
}
