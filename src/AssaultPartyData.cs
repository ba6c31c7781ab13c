using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Data;
using SimpleJson;

/// <summary>
/// One user's party in an assault, timed by its march. Keys: "pid" id, "usr" user, "her" hero,
/// "unt" units, "did" march direction, "t"/"s" the timer. The assault's id comes from the event.
/// </summary>
public class AssaultPartyData : TimerData
{
    public AssaultPartyData(JSONNode data, DateTime receiveTime, string assaultId) : base(data, receiveTime)
    {
        AssauiltId = assaultId;
    }

    public override string TimerKey
    {
        get { return Id; }
    }

    public string Id
    {
        get { return GetCachedString("pid"); }
    }

    public string AssauiltId { get; private set; }

    public UserData User
    {
        get { return GetCached<UserData>("usr"); }
    }

    public HeroData Hero
    {
        get { return GetCached<HeroData>("her"); }
    }

    public ArrayData<UnitData> Units
    {
        get { return GetCached<ArrayData<UnitData>>("unt"); }
    }

    public List<UnitData> UnitList
    {
        get { return Units == null ? new List<UnitData>() : Units.List; }
    }

    public int UnitCount
    {
        get
        {
            int count = 0;
            foreach (UnitData unit in UnitList)
            {
                count += unit.Count;
            }
            return count;
        }
    }

    public MarchDirection MarchDirection
    {
        get { return (MarchDirection)GetCachedInt("did"); }
    }
}
