/*
 * Exposes a VIP status's id, points and status, read through cached lookups inherited from the
 * timer base class. The event wrapper unwraps the "vps" object of a socket event into one of
 * these, stamped with the event's receive time.
 */
using System;
using Data;
using Server;
using SimpleJson;

public class VipStatusData : TimerData
{
    public VipStatusData(JSONNode data, DateTime receiveTime)
        : base(data, receiveTime) {
    }

    public int Id {
        get { return GetCachedInt("id"); }
    }

    public int Points {
        get { return GetCachedInt("p"); }
    }

    public VipStatusType Status {
        get { return (VipStatusType)GetCachedInt("sid"); }
    }

}

public class VipStatusEventData {

    public readonly VipStatusData VipStatusData;

    public VipStatusEventData(SocketEventData data) {
        JSONClass jvipStatus = data.Data["vps"].AsObject;
        // VipStatusData stays null when AsObject yields null.
        if (jvipStatus != null) {
            VipStatusData = new VipStatusData(jvipStatus, data.ReceiveTime);
        }
    }
}
