/*
 * Shows a speedup panel for one task found by queue key. On each task update it goes back if the
 * task is missing or completed. Otherwise it sets Description from the task's title and stores the
 * task as _queueData.
 */
using System;
using Data;
using Braredex.Vikings.Server.API.Dictionary;


public class TaskSpeedupBlock : SpeedupBlock {

    public TaskSpeedupBlock() :
        base() { }

    protected override void TaskUpdated() {
        base.TaskUpdated();

        TaskData taskData = DataHelper.GetTaskData(Data.QueueKey);
        if (taskData == null || taskData.Status == TaskStatus.Completed) {
            PanelManager.Back();
            return;
        }

        // The title comes from the localized task titles, indexed by the task's TextId.
        Description = String.Format(Language.SpeedUpProcess_Dialog.CompletingTaskInProgress, Language.Tasks.Title[taskData.TextId]);
        _queueData = taskData;
    }
}
