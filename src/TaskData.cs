/*
 * A task timer whose fields are read on demand from its JSON, plus a task class supplied by the
 * caller. TaskEventData passes the event's "cid", since the class is not read from the task's own
 * node. The class is fixed at construction, and Update does not change it.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

public class TaskData : Data.TimerData
{
    private readonly TaskClass _class;

    #region Properties

    /// <summary>
    /// task id
    /// </summary>
    public string Id
	{
		get { return GetCachedString("tid"); }
	}

    /// <summary>
    /// class
    /// </summary>
    public TaskClass Class
    {
        get { return _class; }
    }

    /// <summary>
    /// task type
    /// </summary>
    public TaskType Type
    {
        get { return (TaskType) GetCachedInt("tt"); }
    }

    /// <summary>
    /// статус
    /// </summary>
    public TaskStatus Status
    {
        get { return (TaskStatus) GetCachedInt("sid"); }
    }

    /// <summary>
    /// text id
    /// </summary>
    public int TextId
    {
        get { return GetCachedInt("tx"); }
    }

    #region Presents

    /// <summary>
    /// presents
    /// </summary>
    public Data.ArrayData<Data.PresentData> Presents
    {
        get { return GetCached<Data.ArrayData<Data.PresentData>>("prs"); }
    }

    #endregion

	#endregion

	#region Constructor

    public TaskData(JSONNode data, TaskClass classId, DateTime receiveTime)
        : base(data, receiveTime)
	{
        // Stored in a readonly field, so it keeps the constructor's value for the object's
        // lifetime.
        _class = classId;
	}

    #endregion
}
