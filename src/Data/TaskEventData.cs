/*
 * Builds TaskData timers from a socket event's "tsc" array. The task class is read once from the
 * event's "cid" and passed to every task, together with the event's receive time. Tasks stays
 * empty when the array is missing.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using SimpleJson;

namespace Data
{
	public class TaskEventData
	{
		#region Properties

	    /// <summary>
	    /// tasks
	    /// </summary>
	    public readonly List<TaskData> Tasks = new List<TaskData>();

	    #endregion

		#region Constructor

	    public TaskEventData(SocketEventData data)
		{
		    TaskClass classId = (TaskClass)data.GetInt("cid");

		    JSONArray tasks = data.GetArray("tsc");
		    if (tasks == null)
		    {
		        return;
		    }

		    foreach (JSONNode taskData in tasks)
		    {
		        Tasks.Add(new TaskData(taskData, classId, data.ReceiveTime));
		    }
		}

	    #endregion
	}
}
