/*
 * Shows the embassy's reinforcement list, or a wonder's defender list when isWonderPanel is set,
 * inside a building panel. A click plays a sound and opens the details panel with the wonder flag
 * passed along; Back shows the tab strip again.
 */
using Data;
using EZData;

public class EmbassyContent : BuildingContentControl
{
    private readonly TabControl _tabControl;
    private EmbassyClassListContent _listClass;
    private EmbassyItemSelectedContent _selectedDefence;
    private readonly bool _isWonderPanel;

    public EmbassyContent(TabControl tabControl, bool isWonderPanel = false, string prefab = "EmptyControlWithBackground") : base(prefab)
    {
        _tabControl = tabControl;
        _isWonderPanel = isWonderPanel;
    }

    private CaptionPanel CaptionPanel
    {
        get { return ParentPanel as CaptionPanel; }
    }

    /// <summary>
    /// Returning false with no selected entry lets the caller perform its own back step; the tabs
    /// are shown again in both branches.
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
        PanelManager.OpenEmbassyReinforceDetails(reinforce, true, _isWonderPanel, true);
    }

    public void UpdateCaption()
    {
        // Does nothing without a CaptionPanel parent, and only changes the caption while an entry
        // is selected.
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

        // Arguments follow the list's constructor order: ordinary reinforcements, in wonder mode
        // when _isWonderPanel is set.
        _listClass = IoCSetup.Resolve<EmbassyClassListContent>(false, _isWonderPanel);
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
