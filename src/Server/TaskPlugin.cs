/*
 * Wraps task requests and server task notifications. The constructor registers handlers that raise
 * Changed with Add, Update or Remove for single tasks, SuccessSpeedUp for the speed-up reply,
 * TasksTime with a TimerData built from the payload and its receive time, and TasksRemoveAll with
 * no arguments. Activate, TakeAward and SpeedupTask send act.* commands that identify the task by
 * its string id in "tid".
 */
namespace Server {
	using Braredex.Vikings.Server.API.Dictionary;
	using Data;

	public class TaskPlugin : BasePlugin {
		public const string TASK_ADD = "tcc.add";
		public const string TASK_REMOVE = "tsc.rmv";
		public const string TASK_UPDATE = "tsc.upd";
		public const string TASKS_REMOVE_ALL = "tcc.rmv";
		public const string TASKS_TIME = "tcc.adt";
		public const string ACTIVATE_TASK = "act.tsa";
		public const string TAKE_AWARD = "act.tsc";
		public const string SPEEDUP_TASK = "act.tss";

		public TaskPlugin(ServerController server) {
			server.AddServerEventListener(TASK_ADD, TaskAddHandler);
			server.AddServerEventListener(TASK_UPDATE, TaskUpdateHandler);
			server.AddServerEventListener(TASK_REMOVE, TaskRemoveHandler);
			server.AddServerEventListener(TASKS_TIME, TasksTimeHandler);
			server.AddServerEventListener(TASKS_REMOVE_ALL, TasksRemoveAllHandler);
			server.AddServerEventListener(SPEEDUP_TASK, TaskSuccessSpeedUpHandler);
		}

		public event UpdateHandler<TaskEventData> Changed;
		public event UpdateHandler<TaskEventData> SuccessSpeedUp;
		public event ParameterHandler<TimerData> TasksTime;

		public event EmptyHandler TasksRemoveAll;

		public void Activate(string taskId, TaskClass taskClass) {
			this.SendAndWait(
				RequestBuilder.Build(ACTIVATE_TASK)
					.AddParam("tid", taskId)
					.AddParam("tc", (int) taskClass)
			);
		}

		public void TakeAward(string taskId) {
			this.SendAndWait(
				RequestBuilder.Build(TAKE_AWARD)
					.AddParam("tid", taskId)
			);
		}

		/// <summary>
		/// Money is sent as 1 or 0 under "m". The same act.tss name is also listened for, so the
		/// server's answer arrives through TaskSuccessSpeedUpHandler.
		/// </summary>
		public void SpeedupTask(string taskId, int itemId, bool money, int count) {
			this.SendAndWait(
				RequestBuilder.Build(SPEEDUP_TASK)
				.AddParam("tid", taskId)
				.AddParam("iid", itemId)
				.AddParam("m", money ? 1 : 0)
				.AddParam("c", count)
			);
		}

		private void TaskSuccessSpeedUpHandler(SocketEventData data) {
			if (this.SuccessSpeedUp != null) {
				this.SuccessSpeedUp(UpdateTypes.Update, new TaskEventData(data));
			}
		}

		private void TaskAddHandler(SocketEventData data) {
			if (this.Changed != null) {
				this.Changed(UpdateTypes.Add, new TaskEventData(data));
			}
		}

		private void TaskUpdateHandler(SocketEventData data) {
			if (this.Changed != null) {
				this.Changed(UpdateTypes.Update, new TaskEventData(data));
			}
		}

		private void TaskRemoveHandler(SocketEventData data) {
			if (this.Changed != null) {
				this.Changed(UpdateTypes.Remove, new TaskEventData(data));
			}
		}

		/// <summary>
		/// TimerData is built from the raw payload together with data.ReceiveTime, the time
		/// attached to the incoming message.
		/// </summary>
		private void TasksTimeHandler(SocketEventData data) {
			if (this.TasksTime != null) {
				this.TasksTime(new TimerData(data.Data, data.ReceiveTime));
			}
		}

		/// <summary>
		/// The payload is ignored; subscribers learn only that the event arrived.
		/// </summary>
		private void TasksRemoveAllHandler(SocketEventData data) {
			if (this.TasksRemoveAll != null) {
				this.TasksRemoveAll();
			}
		}
	}
}
