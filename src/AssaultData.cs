using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using SimpleJson;

/// <summary>
/// An alliance assault, timed until it starts. Keys: "aid" id (as the assault requests send
/// it), "st" status, "usr" who created it, "dst" whom it targets, "tid" the start timer chosen,
/// "cu"/"mu" units in it and at most, "cm"/"mm" marches in it and at most, "rmu" ids of users
/// who left it, "t"/"s" the timer.
/// </summary>
public class AssaultData : TimerData
{
    private List<int> _removeUsersId;

    public AssaultData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
    {
    }

    public override string TimerKey
    {
        get { return Id; }
    }

    public string Id
    {
        get { return GetCachedString("aid"); }
    }

    public AssaultStatus Status
    {
        get { return (AssaultStatus)GetCachedInt("st"); }
    }

    public UserData UserCreator
    {
        get { return GetCached<UserData>("usr"); }
    }

    public UserData UserDestination
    {
        get { return GetCached<UserData>("dst"); }
    }

    public int TimeId
    {
        get { return GetCachedInt("tid"); }
    }

    public int CurrentUnits
    {
        get { return GetCachedInt("cu"); }
    }

    public int MaxUnits
    {
        get { return GetCachedInt("mu"); }
    }

    public int CurrentMarches
    {
        get { return GetCachedInt("cm"); }
    }

    public int MaxMarches
    {
        get { return GetCachedInt("mm"); }
    }

    /// <summary>
    /// Null when the node lists none.
    /// </summary>
    public List<int> RemoveUsersId
    {
        get
        {
            if (_removeUsersId == null && Contains("rmu"))
            {
                _removeUsersId = new List<int>();
                JSONArray ids = GetJsonNode("rmu").AsArray;
                for (int i = 0; ids != null && i < ids.Count; i++)
                {
                    _removeUsersId.Add(ids[i].AsInt);
                }
            }
            return _removeUsersId;
        }
    }

    public override void Update(BaseData data)
    {
        base.Update(data);
        _removeUsersId = null;
    }
}
