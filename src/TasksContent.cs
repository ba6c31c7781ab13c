/*
 * Hosts a tab control with one TasksByClassContent each for Regular, Alliance and VIP tasks and
 * keeps the tab buttons' counters current. FillContent builds the tabs in that fixed order, so
 * UpdateTabs can address them by indices 0, 1 and 2. Task manager changes, task list refreshes and
 * VIP status changes all rerun UpdateTabs. The selected tab index is saved to Data on every switch
 * and restored from it.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class TasksContent : VerticalDynamicContent
{
    private TabControl _tab;

    public TasksContent()
        : base("EmptyControl", 768)
    {
        _layoutType = LayoutType.Vertical;
    }

    private CaptionPanel CaptionPanel
    {
        get
        {
            return ParentPanel as CaptionPanel;
        }
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.TaskManager.Changed -= TaskManagerOnChangedHandler;
        CoreBase.Game.TaskManager.Refresh -= TaskManagerRefreshHandler;
        CoreBase.Server.VipStatus.Changed -= VipStatusChangedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        FillContent();
        Update();

        CoreBase.Game.TaskManager.Changed += TaskManagerOnChangedHandler;
        CoreBase.Game.TaskManager.Refresh += TaskManagerRefreshHandler;
        CoreBase.Server.VipStatus.Changed += VipStatusChangedHandler;
    }

    private void FillContent()
    {
        _tab = new TabControl("TabButton", "TabControl");
        this.AddChild(_tab);

        // TasksByClassContent is abstract, so IoCSetup has to supply a concrete subclass for each
        // class.
        var tasksContent1 = IoCSetup.Resolve<TasksByClassContent>(TaskClass.Regular);
        var tasksContent2 = IoCSetup.Resolve<TasksByClassContent>(TaskClass.Alliance);
        var tasksContent3 = IoCSetup.Resolve<TasksByClassContent>(TaskClass.VIP);

        // Each content is passed twice, once as the tab body and once as its ITabProgressContent.
        CreateTab(tasksContent1, tasksContent1, Language.Tasks_Dialog.Tab_Regular, TabButtonIcons.Task);
        CreateTab(tasksContent2, tasksContent2, Language.Tasks_Dialog.Tab_Alliance, TabButtonIcons.TaskAlliance);
        CreateTab(tasksContent3, tasksContent3, Language.Tasks_Dialog.Tab_VIP, TabButtonIcons.Vip);

        _tab.Changed += TabOnChanged;

        UpdateTabs();
    }

    private void TabOnChanged()
    {
        // Stores the index under the key that UpdateTabs reads back.
        Data.Set("taskTabIndex", _tab.SelectedIndex);
    }

    /// <summary>
    /// Counter shows available tasks and AdditionalCounter completed ones; a locked Alliance or VIP
    /// tab shows 0 available but still its completed count. Example: with no alliance, 2 available
    /// and 1 completed alliance tasks, the Alliance tab shows 0 and 1.
    /// </summary>
    private void UpdateTabs()
    {
        //***************** REGULAR *******************
        var tabButton = _tab.GetTabButton(0);

        tabButton.Counter = CoreBase.Game.TaskManager.GetAvailableTasksCountByClass(TaskClass.Regular);
        tabButton.AdditionalCounter = CoreBase.Game.TaskManager.GetCompletedTasksCountByClass(TaskClass.Regular);
        tabButton.UpdateCounter();

        //***************** ALLIANCE *******************
        tabButton = _tab.GetTabButton(1);

        if (CoreBase.Game.User.Alliance == null)
        {
            tabButton.Counter = 0;
            tabButton.AdditionalCounter = CoreBase.Game.TaskManager.GetCompletedTasksCountByClass(TaskClass.Alliance);
            tabButton.UpdateCounter();
        }
        else
        {
            tabButton.Counter = CoreBase.Game.TaskManager.GetAvailableTasksCountByClass(TaskClass.Alliance);
            tabButton.AdditionalCounter = CoreBase.Game.TaskManager.GetCompletedTasksCountByClass(TaskClass.Alliance);
            tabButton.UpdateCounter();
        }

        //***************** VIP *******************
        tabButton = _tab.GetTabButton(2);

        if (CoreBase.Game.User.VipStatus == VipStatusType.InActive)
        {
            tabButton.Counter = 0;
            tabButton.AdditionalCounter = CoreBase.Game.TaskManager.GetCompletedTasksCountByClass(TaskClass.VIP);
            tabButton.UpdateCounter();
        }
        else
        {
            tabButton.Counter = CoreBase.Game.TaskManager.GetAvailableTasksCountByClass(TaskClass.VIP);
            tabButton.AdditionalCounter = CoreBase.Game.TaskManager.GetCompletedTasksCountByClass(TaskClass.VIP);
            tabButton.UpdateCounter();
        }

        // This runs on every refresh, so a saved index above zero is applied again each time;
        // index 0 is left to the tab control's own selection.
        var index = Data.Get<int>("taskTabIndex");
        if (index > 0)
        {
            _tab.SetSelectedIndex(index);
        }
    }

    private void CreateTab(DynamicControl tabContent, ITabProgressContent tabProgressContent, string tabName, string spriteIcon)
    {
        var tabButton = _tab.AddProgressTab(tabContent, tabProgressContent, spriteIcon);
        tabButton.Text = tabName;
    }

    private void TaskManagerOnChangedHandler(UpdateTypes type, System.Collections.Generic.List<string> keys)
    {
        UpdateTabs();
    }

    private void TaskManagerRefreshHandler()
    {
        UpdateTabs();
    }

    private void VipStatusChangedHandler(UpdateTypes type, VipStatusEventData data)
    {
        UpdateTabs();
    }
}
