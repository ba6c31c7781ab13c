/*
 * Connects the client's building features to the server in both directions. The constructor
 * subscribes private handlers to the bld, blq and drq add/update/delete messages and to the
 * speed-up success message. Each handler wraps the raw socket payload in a BuildingEventData and
 * raises one of four public events, tagged with Add, Update or Remove. The public request methods
 * go the other way: each builds a command with RequestBuilder, attaches city and key parameters
 * and passes it to SendAndWait from BasePlugin. Handlers keep no state between calls, so
 * subscribers must apply each change to their own building, queue and destroy lists.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Ionic.Zlib;

namespace Server
{

    public class BuildingPlugin : BasePlugin
    {
        /// <summary>
        /// Message names for placed buildings. Each string is the key handed to
        /// AddServerEventListener, so it must exactly match the name of the incoming message.
        /// </summary>
        public const string BUILDING_ADD = "bld.add";
        public const string BUILDING_UPDATE = "bld.upd";
        public const string BUILDING_DELETE = "bld.del";

        /// <summary>
        /// The same three update kinds for the build queue, routed to QueueChanged instead of
        /// Changed.
        /// </summary>
        public const string BUILDING_ADD_QUEUE = "blq.add";
        public const string BUILDING_UPDATE_QUEUE = "blq.upd";
        public const string BUILDING_DELETE_QUEUE = "blq.del";

        /// <summary>
        /// The same three kinds for pending destructions, routed to DestroyChanged.
        /// </summary>
        public const string BUILDING_DESTROY_ADD = "drq.add";
        public const string BUILDING_DESTROY_UPDATE = "drq.upd";
        public const string BUILDING_DESTROY_DELETE = "drq.del";

        /// <summary>
        /// Outgoing command names, used only with RequestBuilder in DestroyCancel and
        /// DestroySpeedUp; no listener is registered for them here.
        /// </summary>
        public const string BUILDING_DESTROY_CANCEL = "act.dsc";
        public const string BUILDING_DESTROY_SPEED_UP = "act.dss";

        /// <summary>
        /// Command names for building requests. Only BUILDING_SUCCESS_SPEED_UP is also registered
        /// as an incoming listener, so it is the only one of these whose message reaches an event
        /// of this class.
        /// </summary>
        public const string BUILDING_SUCCESS_ADD = "act.bda";
        public const string BUILDING_SUCCESS_UPGRADE = "act.bdu";
        public const string BUILDING_SUCCESS_DELETE = "act.bdd";
        public const string BUILDING_SUCCESS_MOVE = "act.bdm";
        public const string BUILDING_SUCCESS_SPEED_UP = "act.bds";
        public const string BUILDING_SUCCESS_CANCEL = "act.bdn";
        public const string BUILDING_SUCCESS_CHANGE = "act.bmr";
        public const string BUILDING_SUCCESS_COMPLETE = "act.bdc";
        public const string BUILDING_SUCCESS_COMPLETE_DELETE = "act.dcp";

        /// <summary>
        /// Registration happens once, here, so the handlers are live as soon as the plugin exists.
        /// A new message name also needs a line here, or nothing will receive it.
        /// </summary>
        public BuildingPlugin(ServerController server)
        {
            server.AddServerEventListener(BUILDING_ADD, BuildingAddHandler);
            server.AddServerEventListener(BUILDING_UPDATE, BuildingUpdateHandler);
            server.AddServerEventListener(BUILDING_DELETE, BuildingDeleteHandler);

            server.AddServerEventListener(BUILDING_ADD_QUEUE, BuildingAddQueueHandler);
            server.AddServerEventListener(BUILDING_UPDATE_QUEUE, BuildingUpdateQueueHandler);
            server.AddServerEventListener(BUILDING_DELETE_QUEUE, BuildingDeleteQueueHandler);

            server.AddServerEventListener(BUILDING_DESTROY_ADD, BuildingDestroyAddHandler);
            server.AddServerEventListener(BUILDING_DESTROY_UPDATE, BuildingDestroyUpdateHandler);
            server.AddServerEventListener(BUILDING_DESTROY_DELETE, BuildingDestroyDeleteHandler);

            server.AddServerEventListener(BUILDING_SUCCESS_SPEED_UP, BuildingSuccessSpeedUpHandler);
        }

        /// <summary>
        /// One event per message family, and the UpdateTypes argument tells subscribers whether the
        /// item was added, updated or removed. Each event stays null until something subscribes,
        /// which is why every handler checks it first.
        /// </summary>
        public event UpdateHandler<BuildingEventData> Changed;
        public event UpdateHandler<BuildingEventData> QueueChanged;
        public event UpdateHandler<BuildingEventData> DestroyChanged;
        public event UpdateHandler<BuildingEventData> SuccessSpeedUp;

        #region Request Methods

        /// <summary>
        /// cid is the city, bid the building id and pid the placement, and the obtain type goes out
        /// as its integer value under oid.
        /// </summary>
        public void Build(int cityId, int id, int placementId, int rotation, ObtainType obtains)
        {
            SendAndWait(RequestBuilder.Build(BUILDING_SUCCESS_ADD)
                .AddParam("cid", cityId)
                .AddParam("bid", id)
                .AddParam("pid", placementId)
                .AddParam("oid", (int)obtains));
        }

        public void Upgrade(int cityId, string key, ObtainType obtains)
        {
            SendAndWait(RequestBuilder.Build(BUILDING_SUCCESS_UPGRADE)
                .AddParam("cid", cityId)
                .AddParam("bkk", key)
                .AddParam("oid", (int)obtains));
        }

        /// <summary>
        /// Here the booleans are sent as lowercase text, so useItem true goes out as "true".
        /// SpeedUp and DestroySpeedUp instead send their money flag as 1 or 0, so keep each
        /// encoding as it is when editing.
        /// </summary>
        public void Delete(int cityId, string key, bool useItem, bool useMoney) {
            SendAndWait(RequestBuilder.Build(BUILDING_SUCCESS_DELETE)
                .AddParam("cid", cityId)
                .AddParam("bkk", key)
                .AddParam("it", useItem.ToString().ToLowerInvariant())
                .AddParam("m", useMoney.ToString().ToLowerInvariant()));
        }

        public void Cancel(int cityId, string queueKey) {
            SendAndWait(RequestBuilder.Build(BUILDING_SUCCESS_CANCEL)
                .AddParam("cid", cityId)
                .AddParam("ckk", queueKey));
        }

        /// <summary>
        /// Identifies the queue entry by ckk, the same key that Cancel and Complete take. item and
        /// count go out as iid and c, and money becomes 1 or 0.
        /// </summary>
        public void SpeedUp(int cityId, string queueKey, int item, bool money, int count) {
            SendAndWait(RequestBuilder.Build(BUILDING_SUCCESS_SPEED_UP)
                .AddParam("cid", cityId)
                .AddParam("ckk", queueKey)
                .AddParam("iid", item)
                .AddParam("m", money ? 1 : 0)
                .AddParam("c", count));
        }

        public void Complete(int cityId, string queueKey)
        {
            SendAndWait(RequestBuilder.Build(BUILDING_SUCCESS_COMPLETE)
                .AddParam("cid", cityId)
                .AddParam("ckk", queueKey));
        }

        /// <summary>
        /// Destroy requests address a pending destruction by dkk rather than a queue entry by ckk.
        /// </summary>
        public void DestroyCancel(int cityId, string destroyKey) {
            SendAndWait(RequestBuilder.Build(BUILDING_DESTROY_CANCEL)
                .AddParam("cid", cityId)
                .AddParam("dkk", destroyKey));
        }

        public void DestroySpeedUp(int cityId, string destroyKey, int item, bool money, int count) {
            SendAndWait(RequestBuilder.Build(BUILDING_DESTROY_SPEED_UP)
                .AddParam("cid", cityId)
                .AddParam("dkk", destroyKey)
                .AddParam("iid", item)
                .AddParam("m", money ? 1 : 0)
                .AddParam("c", count));
        }

        public void DestroyComplete(int cityId, string destroyKey)
        {
            SendAndWait(RequestBuilder.Build(BUILDING_SUCCESS_COMPLETE_DELETE)
                .AddParam("cid", cityId)
                .AddParam("dkk", destroyKey));
        }

        #endregion

        #region Response Handlers

        /// <summary>
        /// Always reports Update, and the payload is wrapped the same way as in the other handlers.
        /// </summary>
        void BuildingSuccessSpeedUpHandler(SocketEventData data)
        {
            if (SuccessSpeedUp != null)
                SuccessSpeedUp(UpdateTypes.Update, new BuildingEventData(data));
        }

        /// <summary>
        /// With no subscriber attached, the message is dropped, not stored, and the null check
        /// avoids a NullReferenceException.
        /// </summary>
        void BuildingAddHandler(SocketEventData data) {
            if (Changed != null)
                Changed(UpdateTypes.Add, new BuildingEventData(data));
        }

        void BuildingUpdateHandler(SocketEventData data) {
            if (Changed != null)
                Changed(UpdateTypes.Update, new BuildingEventData(data));
        }

        void BuildingDeleteHandler(SocketEventData data) {
            if (Changed != null)
                Changed(UpdateTypes.Remove, new BuildingEventData(data));
        }

        void BuildingAddQueueHandler(SocketEventData data) {
            if (QueueChanged != null)
                QueueChanged(UpdateTypes.Add, new BuildingEventData(data));
        }

        void BuildingUpdateQueueHandler(SocketEventData data) {
            if (QueueChanged != null)
                QueueChanged(UpdateTypes.Update, new BuildingEventData(data));
        }

        void BuildingDeleteQueueHandler(SocketEventData data) {
            if (QueueChanged != null)
                QueueChanged(UpdateTypes.Remove, new BuildingEventData(data));
        }

        void BuildingDestroyAddHandler(SocketEventData data) {
            if (DestroyChanged != null)
                DestroyChanged(UpdateTypes.Add, new BuildingEventData(data));
        }

        void BuildingDestroyUpdateHandler(SocketEventData data) {
            if (DestroyChanged != null)
                DestroyChanged(UpdateTypes.Update, new BuildingEventData(data));
        }

        void BuildingDestroyDeleteHandler(SocketEventData data) {
            if (DestroyChanged != null)
                DestroyChanged(UpdateTypes.Remove, new BuildingEventData(data));
        }

        #endregion
    }

}
