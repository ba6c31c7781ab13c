/*
 * Keeps the client's task list in step with server task events and exposes counts and timing for
 * the UI. Server task changes flow into ChangedHandler, which writes into CoreBase.Game.User.Tasks
 * and tracks at most one active task per class (Simple, Alliance, Vip) in the activeTask
 * properties. Each time a slot is filled it is passed to AddTimer, and each time it is cleared it
 * is passed to RemoveTimer. A separate server timer arrives through TasksTimeHandler and is held
 * in _taskTime until the game stops. After each change the manager raises its own events, so
 * listeners read the updated dictionary and properties rather than the raw payload.
 */
using System;
using System.Collections.Generic;
using Data;
using System.Linq;
using Braredex.Vikings.Server.API.Dictionary;

public class TaskManager : BaseManager
{
    #region << Events >>

    /// <summary>
    /// Raised once per server batch, after every task in it is processed, with the update type and
    /// the ids in payload order. The ids include unknown updates and removals that matched no
    /// stored task.
    /// </summary>
    public event Parameter2Handler<UpdateTypes, List<string>> Changed;
    /// <summary>
    /// Carries tasksTime, so the value is 0 when no timer has arrived.
    /// </summary>
    public event ParameterHandler<float> TasksTimeChanged;
    public event EmptyHandler TasksRemoveAll;
    /// <summary>
    /// Raised on alliance added, updated or removed, with no task data, because alliance membership
    /// changes what AvailableTasksCount reports.
    /// </summary>
    public event EmptyHandler Refresh;

    #endregion

    #region << Delegates & Handler >>

    void ChangedHandler(UpdateTypes type, TaskEventData data)
    {
        // Collects every id in the batch, whether or not the task was known or held an active
        // slot.
        List<string> keys = new List<string>();
        foreach (TaskData task in data.Tasks)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    // A task fills its class's slot only if the slot is empty and the task is
                    // Active. For example, if Active Simple tasks A then B arrive, A becomes
                    // activeTaskSimple and B is only stored, with no timer.
                    switch (task.Class)
                    {
                        case TaskClass.Simple:
                            if (activeTaskSimple == null && task.Status == TaskStatus.Active)
                            {
                                activeTaskSimple = task;
                                AddTimer(activeTaskSimple);
                            }
                            break;
                        case TaskClass.Alliance:
                            if (activeTaskAlliance == null && task.Status == TaskStatus.Active)
                            {
                                activeTaskAlliance = task;
                                AddTimer(activeTaskAlliance);
                            }
                            break;
                        case TaskClass.Vip:
                            if (activeTaskVip == null && task.Status == TaskStatus.Active)
                            {
                                activeTaskVip = task;
                                AddTimer(activeTaskVip);
                            }
                            break;
                    }
                    // Stored after the slot check, so on Add the slot and the dictionary entry are
                    // the same object.
                    CoreBase.Game.User.Tasks[task.Id] = task;
                    break;

                case UpdateTypes.Update:
                    // Updates for ids not already stored are logged and dropped, not inserted.
                    if (CoreBase.Game.User.Tasks.ContainsKey(task.Id))
                    {
                        // The stored object is updated in place, so a slot that already references
                        // it sees the new values.
                        CoreBase.Game.User.Tasks[task.Id].Update(task);

                        // Switches on the stored task's class, not on the payload's.
                        switch (CoreBase.Game.User.Tasks[task.Id].Class)
                        {
                            case TaskClass.Simple:
                                if (activeTaskSimple == null && task.Status == TaskStatus.Active)
                                {
                                    // The slot is filled from the dictionary entry rather than the
                                    // payload, so later in-place updates reach both.
                                    activeTaskSimple = CoreBase.Game.User.Tasks[task.Id];
                                    AddTimer(activeTaskSimple);
                                }
                                else if (activeTaskSimple != null && activeTaskSimple.Id == task.Id)
                                {
                                    // Only Completed frees the slot; any other status keeps the
                                    // task in the slot and copies the payload into it.
                                    if (task.Status == TaskStatus.Completed)
                                    {
                                        RemoveTimer(activeTaskSimple);
                                        activeTaskSimple = null;
                                    }
                                    else
                                    {
                                        activeTaskSimple.Update(task);
                                    }
                                }
                                break;
                            case TaskClass.Alliance:
                                if (activeTaskAlliance == null && task.Status == TaskStatus.Active)
                                {
                                    activeTaskAlliance = CoreBase.Game.User.Tasks[task.Id];
                                    AddTimer(activeTaskAlliance);
                                }
                                else if (activeTaskAlliance != null && activeTaskAlliance.Id == task.Id)
                                {
                                    if (task.Status == TaskStatus.Completed)
                                    {
                                        RemoveTimer(activeTaskAlliance);
                                        activeTaskAlliance = null;
                                    }
                                    else
                                    {
                                        activeTaskAlliance.Update(task);
                                    }
                                }
                                break;
                            case TaskClass.Vip:
                                if (activeTaskVip == null && task.Status == TaskStatus.Active)
                                {
                                    activeTaskVip = CoreBase.Game.User.Tasks[task.Id];
                                    AddTimer(activeTaskVip);
                                }
                                else if (activeTaskVip != null && activeTaskVip.Id == task.Id)
                                {
                                    if (task.Status == TaskStatus.Completed)
                                    {
                                        RemoveTimer(activeTaskVip);
                                        activeTaskVip = null;
                                    }
                                    else
                                    {
                                        activeTaskVip.Update(task);
                                    }
                                }
                                break;
                        }
                    }
                    else
                    {
                        CoreBase.LogWarning("UNKNOWN UPDATE FOR TASK " + task.Id);
                    }
                    break;

                case UpdateTypes.Remove:
                    // At most one slot is cleared, checked in the order Simple, Alliance, Vip. The
                    // dictionary removal below runs even when no slot matched.
                    if (activeTaskSimple != null && activeTaskSimple.Id == task.Id)
                    {
                        RemoveTimer(activeTaskSimple);
                        activeTaskSimple = null;
                    }
                    else if (activeTaskAlliance != null && activeTaskAlliance.Id == task.Id)
                    {
                        RemoveTimer(activeTaskAlliance);
                        activeTaskAlliance = null;
                    }
                    else if (activeTaskVip != null && activeTaskVip.Id == task.Id)
                    {
                        RemoveTimer(activeTaskVip);
                        activeTaskVip = null;
                    }
                    CoreBase.Game.User.Tasks.Remove(task.Id);
                    break;
            }
            keys.Add(task.Id);
        }
        // Events with no subscribers are null, so the check avoids a null invocation.
        if (Changed != null)
        {
            Changed(type, keys);
        }
    }
    /// <summary>
    /// The first timer message is stored and passed to AddTimer. Later messages update that same
    /// object in place, so AddTimer is not called again. After GameStoppedHandler clears the field,
    /// the next message registers a new object.
    /// </summary>
    void TasksTimeHandler(TimerData timerData)
    {
        if (_taskTime != null)
        {
            _taskTime.Update(timerData);
        }
        else
        {
            _taskTime = timerData;
            AddTimer(_taskTime);
        }
        if (TasksTimeChanged != null)
        {
            TasksTimeChanged(tasksTime);
        }
    }
    /// <summary>
    /// Unlike Clear, this also empties User.Tasks before releasing the slot timers and raising
    /// TasksRemoveAll.
    /// </summary>
    void TasksRemoveAllHandler()
    {
        CoreBase.Game.User.Tasks.Clear();
        if (activeTaskSimple != null)
        {
            RemoveTimer(activeTaskSimple);
            activeTaskSimple = null;
        }
        if (activeTaskAlliance != null)
        {
            RemoveTimer(activeTaskAlliance);
            activeTaskAlliance = null;
        }
        if (activeTaskVip != null)
        {
            RemoveTimer(activeTaskVip);
            activeTaskVip = null;
        }
        if (TasksRemoveAll != null)
        {
            TasksRemoveAll();
        }
    }
    /// <summary>
    /// Shared by the AllianceAdded and AllianceUpdate subscriptions; the argument is not read.
    /// </summary>
    void AllianceAddUpdateHandler(AllianceData v = null)
    {
        if (Refresh != null)
        {
            Refresh();
        }
    }
    void AllianceRemovedHandler()
    {
        if (Refresh != null)
        {
            Refresh();
        }
    }
    void GameStoppedHandler()
    {
        // Only the reference is dropped; the active task slots are left as they are.
        _taskTime = null;
    }

    #endregion

    #region << .ctor >>

    /// <summary>
    /// Subscriptions are made once here, so CoreBase.Server and CoreBase.Game must already exist
    /// when the manager is built.
    /// </summary>
    public TaskManager()
    {
        CoreBase.Server.Task.Changed += ChangedHandler;
        CoreBase.Server.Task.TasksTime += TasksTimeHandler;
        CoreBase.Server.Task.TasksRemoveAll += TasksRemoveAllHandler;
        CoreBase.Server.Alliance.AllianceAdded += AllianceAddUpdateHandler;
        CoreBase.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;
        CoreBase.Server.Alliance.AllianceUpdate += AllianceAddUpdateHandler;
        CoreBase.Game.GameStopped += GameStoppedHandler;
    }

    #endregion

    #region << Properties >>

    /// <summary>
    /// Set only by the handlers and Clear; each holds the single tracked active task of its class,
    /// or null.
    /// </summary>
    public TaskData activeTaskSimple { get; private set; }
    public TaskData activeTaskAlliance { get; private set; }
    public TaskData activeTaskVip { get; private set; }
    public float tasksTime
    {
        get
        {
            return (_taskTime != null) ? _taskTime.RemainingTime : 0;
        }
    }
    /// <summary>
    /// Returns the smallest remaining time among the filled slots. For example, Simple at 120 and
    /// Vip at 45 sort to [45, 120] and the result is 45. It falls back to _taskTime when the user
    /// has no tasks or no slot is filled, returns 0 without a timer, and returns 0 when there is no
    /// user.
    /// </summary>
    public float Time
    {
        get
        {
            if(CoreBase.Game.User == null)
            {
                return 0;
            }
            if (CoreBase.Game.User.Tasks.Count == 0)
            {
                return (_taskTime != null) ? _taskTime.RemainingTime : 0;
            }

            // The list is a reused field, cleared on every read, so it only ever holds this call's
            // candidates.
            _activeTasks.Clear();
            if (activeTaskSimple != null)
            {
                _activeTasks.Add(activeTaskSimple);
            }
            if (activeTaskAlliance != null)
            {
                _activeTasks.Add(activeTaskAlliance);
            }
            if (activeTaskVip != null)
            {
                _activeTasks.Add(activeTaskVip);
            }

            if (_activeTasks.Count > 0)
            {
                _activeTasks.Sort(
                    (x, y) =>
                    {
                        return x.RemainingTime.CompareTo(y.RemainingTime);
                    }
                    );
                return _activeTasks[0].RemainingTime;
            }
            return (_taskTime != null) ? _taskTime.RemainingTime : 0;
        }
    }
    public int CompletedTasksCount
    {
        get
        {
            return (CoreBase.Game.User != null) ? CoreBase.Game.User.Tasks.Count(task => task.Value.Status == TaskStatus.Completed) : 0;
        }
    }
    /// <summary>
    /// Skips Alliance tasks while the user has no alliance, Vip tasks while VIP is InActive, and
    /// any Completed or Active task. For example, an available Simple task, an available Alliance
    /// task with no alliance and an Active Vip task give 1.
    /// </summary>
    public int AvailableTasksCount
    {
        get
        {
            if (CoreBase.Game.User == null) { return 0; }
            int availableTasksCount = 0;
            foreach (KeyValuePair<string, TaskData> task in CoreBase.Game.User.Tasks)
            {
                if (task.Value.Class == TaskClass.Alliance && User.Alliance == null)
                    continue;
                if (task.Value.Class == TaskClass.Vip && User.VipStatus == VipStatusType.InActive)
                    continue;
                if (task.Value.Status == TaskStatus.Completed || task.Value.Status == TaskStatus.Active)
                    continue;
                availableTasksCount++;
            }
            return availableTasksCount;
        }
    }

    /// <summary>
    /// Like the other per-class counters, it scans all stored tasks on each read and returns 0 when
    /// there is no user.
    /// </summary>
    public int CompletedVipTasksCount
    {
        get
        {
            return (CoreBase.Game.User != null) ? CoreBase.Game.User.Tasks.Count(task => task.Value.Class == TaskClass.Vip && task.Value.Status == TaskStatus.Completed) : 0;
        }
    }
    public int ActiveVipTasksCount
    {
        get
        {
            return (CoreBase.Game.User != null) ? CoreBase.Game.User.Tasks.Count(task => task.Value.Class == TaskClass.Vip && task.Value.Status == TaskStatus.Active) : 0;
        }
    }
    public int CompletedAllianceTasksCount
    {
        get
        {
            return (CoreBase.Game.User != null) ? CoreBase.Game.User.Tasks.Count(task => task.Value.Class == TaskClass.Alliance && task.Value.Status == TaskStatus.Completed) : 0;
        }
    }
    public int ActiveAllianceTasksCount
    {
        get
        {
            return (CoreBase.Game.User != null) ? CoreBase.Game.User.Tasks.Count(task => task.Value.Class == TaskClass.Alliance && task.Value.Status == TaskStatus.Active) : 0;
        }
    }

    #endregion

    #region << Fields >>

    /// <summary>
    /// Null until the first TasksTime message and again after the game stops.
    /// </summary>
    TimerData _taskTime = null;

    readonly List<TaskData> _activeTasks = new List<TaskData>();

    #endregion

    #region << Public Methods >>

    /// <summary>
    /// Releases the slot timers and raises TasksRemoveAll but leaves User.Tasks untouched, so the
    /// count properties still report the stored tasks.
    /// </summary>
    public void Clear()
    {
        if (activeTaskSimple != null)
        {
            BaseManager.RemoveTimer(activeTaskSimple);
            activeTaskSimple = null;
        }
        if (activeTaskAlliance != null)
        {
            BaseManager.RemoveTimer(activeTaskAlliance);
            activeTaskAlliance = null;
        }
        if (activeTaskVip != null)
        {
            BaseManager.RemoveTimer(activeTaskVip);
            activeTaskVip = null;
        }

        if (TasksRemoveAll != null)
        {
            TasksRemoveAll();
        }
    }

    public int GetCompletedTasksCountByClass(TaskClass taskClass)
    {
        // Same scan as CompletedTasksCount, filtered to one class.
        return (CoreBase.Game.User != null) ? CoreBase.Game.User.Tasks.Count(task => task.Value.Class == taskClass && task.Value.Status == TaskStatus.Completed) : 0;
    }
    /// <summary>
    /// Unlike AvailableTasksCount, this ignores alliance and VIP status. It reads
    /// CoreBase.Game.User without a null check, so a user must be present.
    /// </summary>
    public int GetAvailableTasksCountByClass(TaskClass taskClass)
    {
        int availableTasksCount = 0;
        foreach (KeyValuePair<string, TaskData> task in CoreBase.Game.User.Tasks)
        {
            if (task.Value.Class != taskClass) { continue; }
            if (task.Value.Status == TaskStatus.Completed) { continue; }

            if (task.Value.Status == TaskStatus.Active)
            {
                continue;
            }
            availableTasksCount++;
        }
        return availableTasksCount;
    }

    #endregion
}
