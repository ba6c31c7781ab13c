/*
 * Shows the tasks of one TaskClass as a scrolling list of TaskBlock controls keyed by task id, or
 * as a single message block when the class is locked or has nothing to show. FillPanel builds the
 * layout, AddTasks fills _taskBlocks and the scroll in status order, and CheckTasksCount swaps the
 * list for a countdown message once no blocks remain. Task, VIP and alliance handlers either patch
 * single blocks or tear everything down with ClearData and rebuild through FillPanel.
 * IsProgressActive and the two progress events report whether any task of this class is Active,
 * and the content is handed to the tab control as ITabProgressContent.
 */
using System.Collections.Generic;
using System.Linq;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public abstract class TasksByClassContent : DynamicControl, ITabProgressContent
{
    private readonly TaskClass _taskClass;

    /// <summary>
    /// Holds the task list; it is null while a warning or the empty-state message is shown, and
    /// TaskChangedHandler uses that to choose between appending one block and rebuilding the whole
    /// panel.
    /// </summary>
    private Scroll _scroll;
    /// <summary>
    /// Only created in the empty state when UIConsts.Instance.NeedWarningScroll is set, to host the
    /// message block.
    /// </summary>
    private Scroll _warningScroll;
    private TaskRefreshComponent _refreshComponent;
    /// <summary>
    /// Only CheckTasksCount assigns this, so a warning added by FillPanel is not held here, and
    /// FrameUpdate and TasksTimeChanged do not touch that warning.
    /// </summary>
    private TaskMessageBlock _messageBlock;

    protected TasksByClassContent(TaskClass taskClass)
        : base("EmptyControlWithBackground")
    {
        // Must be assigned before CheckActiveTasks runs below, because that check filters on it.
        _taskClass = taskClass;

        if (CheckActiveTasks())
        {
            // No outside code can have subscribed to ProgressStarted while the constructor runs,
            // so here this in effect only sets IsProgressActive.
            StartProgress();
        }
    }

    protected abstract void FillPanelTopSpacing();
    protected abstract void FillPanelSpacing();

    protected abstract void EmptyTaskSpacing();

    /// <summary>
    /// Maps task Id to its block; every Add is guarded by a ContainsKey check, since Dictionary.Add
    /// throws on an existing key.
    /// </summary>
    private Dictionary<string, TaskBlock> _taskBlocks = new Dictionary<string, TaskBlock>();

    public event EmptyHandler ProgressStarted;
    public event EmptyHandler ProgressFinished;

    public bool IsProgressActive { get; private set; }

    protected void StartProgress()
    {
        IsProgressActive = true;
        if (ProgressStarted != null)
        {
            ProgressStarted();
        }
    }

    protected void StopProgress()
    {
        IsProgressActive = false;
        if (ProgressFinished != null)
        {
            ProgressFinished();
        }
    }

    public override void Clean()
    {
        // Removes every handler that CreateControls or CheckTasksCount may have added, so a
        // cleaned control no longer reacts to task, VIP or alliance events.
        CoreBase.Game.TaskManager.TasksTimeChanged -= TasksTimeChanged;
        CoreBase.Server.VipStatus.Changed -= VipStatusChangedHandler;
        CoreBase.Game.TaskManager.TasksRemoveAll -= TaskRemoveAllHandler;
        CoreBase.Server.Task.Changed -= TaskChangedHandler;
        CoreBase.Server.Alliance.AllianceAdded -= AllianceAddedHandler;
        CoreBase.Server.Alliance.AllianceRemoved -= AllianceRemovedHandler;
        base.Clean();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        FillPanel();
        Update();

        //Listening to changes
        CoreBase.Server.Task.Changed += TaskChangedHandler;
        CoreBase.Game.TaskManager.TasksRemoveAll += TaskRemoveAllHandler;
        CoreBase.Server.VipStatus.Changed += VipStatusChangedHandler;

        // Only the alliance tab follows joining and leaving an alliance, because that decides
        // whether its warning or its list applies.
        if (_taskClass == TaskClass.Alliance)
        {
            CoreBase.Server.Alliance.AllianceAdded += AllianceAddedHandler;
            CoreBase.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;
        }
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        if (_messageBlock != null)
        {
            // Refreshes the countdown every frame from TaskManager.tasksTime, in addition to the
            // TasksTimeChanged callback.
            _messageBlock.UpdateView(Helper.SecondsToString(CoreBase.Game.TaskManager.tasksTime, " "));
        }
    }

    protected virtual void FillRefreshSpacing()
    {
        this.AddChild(new VBorderSpacingControl(5));
    }

    protected virtual void FillBottomSpacing()
    {
        this.AddChild(new VBorderSpacingControl(11));
    }

    protected virtual void FillWarningBottomSpacing()
    {
        this.AddChild(new VBorderSpacingControl(16));
    }

    private void FillPanel()
    {
        FillPanelTopSpacing();

        // A locked-class warning replaces the whole list only when the user lacks an alliance (or
        // VIP) and also has no completed or active tasks of that class; with any such task the
        // list is built so those tasks stay visible.
        if (_taskClass == TaskClass.Alliance &&
            CoreBase.Game.User.Alliance == null &&
            CoreBase.Game.TaskManager.CompletedAllianceTasksCount == 0 &&
            CoreBase.Game.TaskManager.ActiveAllianceTasksCount == 0)
        {
            this.AddChild(IoCSetup.Resolve<TaskMessageBlock>(_taskClass, Language.Tasks_Dialog.ToPerformThisTaskYouNeedAllianceJoinOneOrCreate, "Blocks/Task/TaskWarningMessage", false, Language.Common.Alliances));
        }
        else if (_taskClass == TaskClass.VIP &&
                 CoreBase.Game.User.VipStatus == VipStatusType.InActive &&
                 CoreBase.Game.TaskManager.CompletedVipTasksCount == 0 &&
                 CoreBase.Game.TaskManager.ActiveVipTasksCount == 0)
        {
            this.AddChild(IoCSetup.Resolve<TaskMessageBlock>(_taskClass, Language.Tasks_Dialog.ToPerformThisTaskYouHaveToBuyVIP, "Blocks/Task/TaskWarningMessage", false, Language.Common.VipStatuses, true));
        }
        else
        {
            // Only this branch creates the refresh timer, the scroll and the task blocks; the
            // warning branches leave _scroll and _refreshComponent unset.
            FillPanelSpacing();

            _refreshComponent = this.AddChild<TaskRefreshComponent>();
            _refreshComponent.Title = Language.Tasks_Dialog.TimeLeftTillUpdateTaskList;

            FillRefreshSpacing();

            _scroll = this.AddChild<Scroll>();

            FillBottomSpacing();
            // Stale ids are cleared so AddTasks creates a block again for every task after a
            // rebuild.
            if (_taskBlocks == null)
            {
                _taskBlocks = new Dictionary<string, TaskBlock>();
            }
            else
            {
                _taskBlocks.Clear();
            }
            //Adding stored data
            AddTasks();
        }
    }

    /// <summary>
    /// Returns true at the first task of this class with status Active; an empty task collection
    /// gives false.
    /// </summary>
    private bool CheckActiveTasks()
    {
        var tasks = CoreBase.Game.User.Tasks;

        foreach (var kv in tasks)
        {
            var jtask = kv.Value;
            if (jtask.Class == _taskClass &&
                jtask.Status == TaskStatus.Active)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Adds blocks for the user's tasks of this class in the order Active, then Complete, then
    /// InProgress, and skips ids that already have a block. Example: tasks A Complete, B InProgress
    /// and C Active give the order C, A, B.
    /// </summary>
    private void AddTasks()
    {
        var tasks = CoreBase.Game.User.Tasks;
        // Iterates a list copy of the entries rather than the collection itself.
        var tasksList = tasks.ToList();
        List<TaskData> doneTasks = new List<TaskData>();
        List<TaskData> newTasks = new List<TaskData>();
        List<TaskData> activeTasks = new List<TaskData>();
        foreach (var kv in tasksList)
        {
            var jtask = kv.Value;
            if (jtask.Class != _taskClass)
            {
                continue;
            }
            // For a VIP class with inactive VIP, or an Alliance class with no alliance, only tasks
            // already Complete or Active are kept.
            if (jtask.Class == TaskClass.VIP && CoreBase.Game.User.VipStatus == VipStatusType.InActive &&
                jtask.Status != TaskStatus.Complete && jtask.Status != TaskStatus.Active)
            {
                continue;
            }
            if (jtask.Class == TaskClass.Alliance && CoreBase.Game.User.Alliance == null &&
                jtask.Status != TaskStatus.Complete && jtask.Status != TaskStatus.Active)
            {
                continue;
            }

            // Tasks whose status is none of these three land in no list and get no block.
            if (jtask.Status == TaskStatus.Active)
            {
                doneTasks.Add(jtask);
            }
            if (jtask.Status == TaskStatus.Complete)
            {
                newTasks.Add(jtask);
            }
            if (jtask.Status == TaskStatus.InProgress)
            {
                activeTasks.Add(jtask);
            }
        }
        List<TaskData> rez = doneTasks.ToList();
        foreach (var data in newTasks)
        {
            rez.Add(data);
        }
        foreach (var data in activeTasks)
        {
            rez.Add(data);
        }
        foreach (var kv in rez)
        {
            if (kv.Class != _taskClass)
            {
                continue;
            }
            //Checking if it's already added
            if (_taskBlocks.ContainsKey(kv.Id))
            {
                continue;
            }

            var taskBlock = IoCSetup.Resolve<TaskBlock>(kv, _scroll);
            _taskBlocks.Add(kv.Id, taskBlock);

            //Adding task to the list
            _scroll.AddChild(taskBlock);
        }

        // Switches to the empty-state message when no block exists after this pass.
        CheckTasksCount();
        Update();
    }

    /// <summary>
    /// When no task block exists, replaces all content with the refresh timer and a message block,
    /// and subscribes TasksTimeChanged so the message's time text follows TaskManager.
    /// </summary>
    protected virtual void CheckTasksCount()
    {
        // Unsubscribed first so repeated calls never leave the handler attached twice; it is added
        // again only at the end of the empty branch.
        CoreBase.Game.TaskManager.TasksTimeChanged -= TasksTimeChanged;

        if (_taskBlocks.Count == 0)
        {
            //Removing all the data
            ClearData();

            EmptyTaskSpacing();

            _refreshComponent = this.AddChild<TaskRefreshComponent>();
            _refreshComponent.Title = Language.Tasks_Dialog.TimeLeftTillUpdateTaskList;

            DynamicControl parent;

            // The message goes into its own scroll when UIConsts asks for one, otherwise directly
            // into this control.
            if (UIConsts.Instance.NeedWarningScroll)
            {
                _warningScroll = this.AddChild<Scroll>();
                parent = _warningScroll;
            }
            else
            {
                parent = this;
            }

            //Creating the warning box
            if (_taskClass == TaskClass.VIP &&
                CoreBase.Game.User.VipStatus == VipStatusType.InActive &&
                CoreBase.Game.TaskManager.CompletedVipTasksCount == 0 &&
                CoreBase.Game.TaskManager.ActiveVipTasksCount == 0)
            {
                _messageBlock = parent.AddChild(IoCSetup.Resolve<TaskMessageBlock>(_taskClass, Language.Tasks_Dialog.ToPerformThisTaskYouHaveToBuyVIP, "Blocks/Task/TaskWarningMessage", false, Language.Common.VipStatuses, true));
            }
            if (_taskClass == TaskClass.Alliance &&
                CoreBase.Game.User.Alliance == null &&
                CoreBase.Game.TaskManager.CompletedAllianceTasksCount == 0 &&
                CoreBase.Game.TaskManager.ActiveAllianceTasksCount == 0)
            {
                _messageBlock = parent.AddChild(IoCSetup.Resolve<TaskMessageBlock>(_taskClass, Language.Tasks_Dialog.ToPerformThisTaskYouNeedAllianceJoinOneOrCreate, "Blocks/Task/TaskWarningMessage", false, Language.Common.Alliances));
            }

            // ClearData has just set _messageBlock to null, so this fallback applies whenever
            // neither locked-class warning was added, for example a Regular tab with no tasks.
            if (_messageBlock == null)
            {
                _messageBlock = parent.AddChild(IoCSetup.Resolve<TaskMessageBlock>(_taskClass, Language.Tasks_Dialog.AllTasksOfThisTypeAreDoneNewTasksWillBeAvailableIn, "Blocks/Task/TaskWarningMessageCompleted", true, string.Empty));
            }
            _messageBlock.IsFlexibleHeight = true;

            FillWarningBottomSpacing();

            Update();

            CoreBase.Game.TaskManager.TasksTimeChanged += TasksTimeChanged;
        }
    }

    /// <summary>
    /// Cleans each held child and nulls its field so later null checks see the empty state, then
    /// empties the id map and calls CleanChilds for the remaining children such as the spacing
    /// controls.
    /// </summary>
    private void ClearData()
    {
        if (_refreshComponent != null)
        {
            _refreshComponent.Clean();
            _refreshComponent = null;
        }
        if (_scroll != null)
        {
            _scroll.Clean();
            _scroll = null;
        }
        if (_warningScroll != null)
        {
            _warningScroll.Clean();
            _warningScroll = null;
        }
        if (_messageBlock != null)
        {
            _messageBlock.Clean();
            _messageBlock = null;
        }
        if (_taskBlocks != null)
        {
            _taskBlocks.Clear();
        }
        CleanChilds();
    }

    /// <summary>
    /// Recomputes the progress flag on every task event, then applies each listed task to the shown
    /// blocks according to the update type.
    /// </summary>
    private void TaskChangedHandler(UpdateTypes type, Data.TaskEventData data)
    {
        if (CheckActiveTasks())
        {
            StartProgress();
        }
        else
        {
            StopProgress();
        }

        foreach (var jTask in data.Tasks)
        {
            // Alliance tasks are ignored entirely while the user has no alliance; VIP tasks under
            // inactive VIP are ignored only when they have no block yet, so shown ones can still
            // update or be removed.
            if (jTask.Class == TaskClass.Alliance && _taskClass == TaskClass.Alliance &&
                CoreBase.Game.User.Alliance == null)
            {
                continue;
            }
            if (jTask.Class == TaskClass.VIP && _taskClass == TaskClass.VIP &&
                CoreBase.Game.User.VipStatus == VipStatusType.InActive &&
                !_taskBlocks.ContainsKey(jTask.Id))
            {
                continue;
            }

            switch (type)
            {
                //Adding new task to the list
                case UpdateTypes.Add:
                    if (jTask.Class == _taskClass && !_taskBlocks.ContainsKey(jTask.Id))
                    {
                        // A null _scroll means a warning or the empty-state message is shown, so
                        // the panel is rebuilt from the user's task data instead of appending one
                        // block.
                        if (_scroll == null)
                        {
                            ClearData();

                            FillPanel();
                            CheckTasksCount();
                        }
                        else
                        {
                            var taskBlock = IoCSetup.Resolve<TaskBlock>(jTask, _scroll);
                            _taskBlocks.Add(jTask.Id, taskBlock);

                            //Adding task to the list
                            _scroll.AddChild(taskBlock);
                        }

                        Update();
                        //Updating parent because after cleanup it may not stretch back
                        Parent.Update();
                    }
                    break;

                case UpdateTypes.Update:
                    //Updating a task
                    if (_taskBlocks.ContainsKey(jTask.Id))
                    {
                        _taskBlocks[jTask.Id].UpdateView();
                    }
                    break;

                case UpdateTypes.Remove:
                    //Removing the task
                    if (_taskBlocks.ContainsKey(jTask.Id))
                    {
                        // The block is cleaned before its id is dropped; CheckTasksCount then
                        // switches to the empty-state message if this was the last block.
                        _taskBlocks[jTask.Id].Clean();

                        _taskBlocks.Remove(jTask.Id);

                        if (_scroll != null)
                        {
                            _scroll.ResetPosition();
                        }

                        CheckTasksCount();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Leaves a locked Alliance or VIP tab as it is so its warning stays; otherwise removes
    /// everything and leaves the control empty until a later event rebuilds it.
    /// </summary>
    private void TaskRemoveAllHandler()
    {
        CoreBase.Game.TaskManager.TasksTimeChanged -= TasksTimeChanged;
        if ((_taskClass == TaskClass.Alliance &&
             CoreBase.Game.User.Alliance == null) ||
            (_taskClass == TaskClass.VIP &&
             CoreBase.Game.User.VipStatus == VipStatusType.InActive))
        {
            return;
        }

        //Removing all the data from the list
        ClearData();
        Update();
    }

    /// <summary>
    /// Any VIP change rebuilds from scratch; if FillPanel chose a warning, no blocks exist, so
    /// CheckTasksCount replaces that warning with its own layout, where the message is held as
    /// _messageBlock.
    /// </summary>
    private void VipStatusChangedHandler(UpdateTypes type, VipStatusEventData data)
    {
        CoreBase.Game.TaskManager.TasksTimeChanged -= TasksTimeChanged;

        //Restore all the messages
        ClearData();

        FillPanel();
        CheckTasksCount();
        Update();
    }

    /// <summary>
    /// Pushes the new remaining time, formatted by Helper.SecondsToString, into the message; this
    /// runs only while the empty state has subscribed it.
    /// </summary>
    private void TasksTimeChanged(float taskTime)
    {
        _messageBlock.UpdateView(Helper.SecondsToString(taskTime, " "));
    }

    /// <summary>
    /// Joining an alliance rebuilds the panel so FillPanel chooses between the alliance warning and
    /// the task list.
    /// </summary>
    private void AllianceAddedHandler(Data.AllianceData v)
    {
        CoreBase.Game.TaskManager.TasksTimeChanged -= TasksTimeChanged;
        ClearData();
        FillPanel();
        Update();
    }

    /// <summary>
    /// Leaving an alliance takes the same rebuild path, which can bring the alliance warning back.
    /// </summary>
    private void AllianceRemovedHandler()
    {
        CoreBase.Game.TaskManager.TasksTimeChanged -= TasksTimeChanged;
        ClearData();
        FillPanel();
        Update();
    }
}
