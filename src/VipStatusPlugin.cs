/*
 * Relays VIP status messages on vps.add, vps.upd and vps.del as one Changed event tagged with an
 * UpdateTypes value. It also sends VIP activation requests with act.vps through the inherited
 * SendAndWait.
 */
using System.Collections.Generic;
using Server;

public class VipStatusPlugin : BasePlugin
{
    public const string VIP_STATUS_ADD = "vps.add";
    public const string VIP_STATUS_DELETE = "vps.del";
    public const string VIP_STATUS_UPDATE = "vps.upd";

    public const string ADD_VIP_STATUS = "act.vps";

    public VipStatusPlugin(ServerController server)
    {
        server.AddServerEventListener(VIP_STATUS_ADD, VipStatusAddHandler);
        server.AddServerEventListener(VIP_STATUS_UPDATE, VipStatusUpdateHandler);
        server.AddServerEventListener(VIP_STATUS_DELETE, VipStatusRemoveHandler);
    }

    public event UpdateHandler<VipStatusEventData> Changed;

    public void ActivateVip(int id)
    {
        SendAndWait(RequestBuilder.Build(ADD_VIP_STATUS).AddParam("id", id));
    }

    /// <summary>
    /// Add and update build VipStatusEventData from the full message; only the UpdateTypes value
    /// differs between them.
    /// </summary>
    private void VipStatusAddHandler(SocketEventData data)
    {
        if (Changed != null)
            Changed(UpdateTypes.Add, new VipStatusEventData(data));
    }

    private void VipStatusUpdateHandler(SocketEventData data)
    {
        if (Changed != null)
            Changed(UpdateTypes.Update, new VipStatusEventData(data));
    }

    /// <summary>
    /// Remove passes null instead of parsing the payload, so subscribers must not read the data
    /// argument when the type is UpdateTypes.Remove.
    /// </summary>
    private void VipStatusRemoveHandler(SocketEventData data)
    {
        if (Changed != null)
            Changed(UpdateTypes.Remove, null);
    }
}
