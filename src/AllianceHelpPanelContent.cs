/*
 * Hosts two tabs, one for requests received from others and one for the player's own running
 * processes. It keeps their counters and contents in step with alliance, research and building
 * events, and stores the chosen tab under tabIndex. Every subscription made in CreateControls is
 * removed in Clean.
 */
using Data;

public class AllianceHelpPanelContent : DynamicControl
{
    private TabControl _tabs;
    private AllianceHelpForOthersTab _allianceHelpTab;
    private AllianceMyHelpTab _myHelpTab;
    private TabButton _allianceHelpTabButton;
    private TabButton _myHelpTabTabButton;

    public AllianceHelpPanelContent()
        : base("EmptyControlWithBackground")
    {
    }

    public override void Clean()
    {
        base.Clean();

        // The guard covers teardown when the game or its alliance manager is already gone.
        if (CoreBase.Game != null && CoreBase.Game.AllianceManager != null)
        {
            CoreBase.Game.AllianceManager.AllianceHelpRequestsChanged -= RequestHandler;
            CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;

            CoreBase.Game.ResearchManager.QueueChanged -= MyTabUpdateHandler;
            CoreBase.Game.BuildingManager.QueueChanged -= MyTabUpdateHandler;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        _tabs = new TabControl();
        AddChild(_tabs);

        // Subscribed before the selection is restored, so later selection changes are written back
        // to Data under tabIndex.
        _tabs.Changed += TabChangedHandler;
        
        _allianceHelpTabButton = _tabs.AddTab(_allianceHelpTab = IoCSetup.Resolve<AllianceHelpForOthersTab>(), TabButtonIcons.MyHelp);
        _myHelpTabTabButton = _tabs.AddTab(_myHelpTab = IoCSetup.Resolve<AllianceMyHelpTab>(), TabButtonIcons.OtherHelp);

        _allianceHelpTabButton.Text = Language.Alliance_PlayerIn_HelpClan_Screen.Tab_ReceivedRequests;
        _myHelpTabTabButton.Text = Language.Alliance_PlayerIn_HelpClan_Screen.Tab_YourRequests;
        
		CoreBase.Game.AllianceManager.AllianceHelpRequestsChanged += RequestHandler;
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;

        CoreBase.Game.ResearchManager.QueueChanged += MyTabUpdateHandler;
        CoreBase.Game.BuildingManager.QueueChanged += MyTabUpdateHandler;

        // Restores the tab chosen last time from this control's Data.
        int tabIndex = Data.Get<int>("tabIndex");
        _tabs.SetSelectedIndex(tabIndex);
        _allianceHelpTabButton.Counter = CoreBase.Game.User.AllianceHelpRequests.Count;
        _allianceHelpTabButton.UpdateCounter();

        // The own-tab counter is research queue entries plus current city building queue entries:
        // 1 research and 2 buildings give 3.
        _myHelpTabTabButton.Counter = CoreBase.Game.User.ResearchQueue.Count + CoreBase.Game.User.CurrentCity.BuildingsQueue.Count;
        _myHelpTabTabButton.UpdateCounter();
    }

    private void RequestHandler()
    {
        _allianceHelpTabButton.Counter = CoreBase.Game.User.AllianceHelpRequests.Count;
        _allianceHelpTabButton.UpdateCounter();

        _allianceHelpTab.FillData();
    }

    private void UpdateMyTab()
    {
        _myHelpTabTabButton.Counter = CoreBase.Game.User.ResearchQueue.Count + CoreBase.Game.User.CurrentCity.BuildingsQueue.Count;
        _myHelpTabTabButton.UpdateCounter();

        _myHelpTab.FillData();
    }

    /// <summary>
    /// Two overloads match two different QueueChanged signatures; this three-argument one refreshes
    /// at once.
    /// </summary>
    private void MyTabUpdateHandler(UpdateTypes v1, int v2, System.Collections.Generic.List<string> v3)
    {
        UpdateMyTab();
    }

    /// <summary>
    /// The two-argument overload defers the refresh by one frame through Helper.Wait1Frame.
    /// </summary>
    private void MyTabUpdateHandler(UpdateTypes v1, System.Collections.Generic.List<string> v2)
    {
        Helper.Wait1Frame(UpdateMyTab);
    }

    private void TabChangedHandler()
    {
        Data.Set("tabIndex", _tabs.SelectedIndex);
    }

    private void AllianceChangedHandler(UpdateTypes v)
    {
        // A Remove update closes every panel through PanelManager.CloseAll, not just this one.
        if (v == UpdateTypes.Remove)
        {
            PanelManager.CloseAll();
        }
    }
}
