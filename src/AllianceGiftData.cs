using System;
using Data;
using SimpleJson;

/// <summary>
/// A gift to the alliance's members, timed until it expires. Keys: "presentId" id (as the
/// remove event sends it), "iid" item, "st" whether it can still be taken, "usr" who gave it,
/// "t"/"s" the timer.
/// </summary>
public class AllianceGiftData : TimerData
{
    public AllianceGiftData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
    {
    }

    public override string TimerKey
    {
        get { return Id.ToString(); }
    }

    public int Id
    {
        get { return GetCachedInt("presentId"); }
    }

    public int ItemId
    {
        get { return GetCachedInt("iid"); }
    }

    public bool Status
    {
        get { return GetCachedBool("st"); }
    }

    public UserData User
    {
        get { return GetCached<UserData>("usr"); }
    }
}
