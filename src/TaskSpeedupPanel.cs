/*
 * Speedup panel for a task queue entry. The remaining time comes from the task found by
 * Data.QueueKey, and a chosen item is sent through CoreBase.Server.Task.SpeedupTask. A successful
 * speedup event re-marks the suitable row, and that subscription lasts from CreateControls to
 * Clean.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class TaskSpeedupPanel : SpeedupPanel
{
	public TaskSpeedupPanel()
	{
	}

	protected override float RemainingTime
	{
		get
		{
			// Returning zero makes the base panel close on its next frame check.
			if (Data == null)
			{
				return 0;
			}

            TaskData taskData = DataHelper.GetTaskData(Data.QueueKey);
			
			return taskData != null ? taskData.RemainingTime : 0;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		CoreBase.Server.Task.SuccessSpeedUp += TaskSuccessSpeedUp;
	}

	public override void Clean()
	{
		base.Clean();

		CoreBase.Server.Task.SuccessSpeedUp -= TaskSuccessSpeedUp;
	}

	private void TaskSuccessSpeedUp(UpdateTypes type, global::Data.TaskEventData data)
	{
		UpdateScroll();
	}

	protected override SpeedupBlock AddSpeedupBlock()
	{
		var block = new TaskSpeedupBlock();
		_background.AddChild(block);

		return block;
	}

	protected override void UseClickHandler(BaseItem.UseItemData data)
	{
		CoreBase.Server.Task.SpeedupTask(Data.QueueKey, data.Item.Id, data.Money, data.Count);
		data.Result = true;
	}
}
