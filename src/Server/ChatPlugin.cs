/*
 * Carries chat between the server and the client. Three incoming messages are turned into typed
 * events, and SendMessage posts text to a room. Handlers read fields straight from the payload and
 * keep no state.
 */
using Data;
using Braredex.Vikings.Server.API;
using Server;
using UnityEngine;

namespace Server
{
    public class ChatPlugin : BasePlugin
    {
        public const string CHAT_MESSAGE = "usr.cht";
        public const string CHAT_UPDATE = "cht.upd";
        public const string CHAT_CLEAN = "usr.chc";

        public ChatPlugin(ServerController server)
        {
            server.AddServerEventListener(CHAT_MESSAGE, ChatMessageReceived);
            server.AddServerEventListener(CHAT_UPDATE, ChatMessageUserNameUdateReceived);
            server.AddServerEventListener(CHAT_CLEAN, ChatCleanReceived);
        }

        public event ParameterHandler<ChatData> ChatMessageReceivedEvent;
        public event Parameter3Handler<int, string, bool> ChatMessageUserNameUdateEvent;
        public event EmptyHandler ChatCleanEvent;

        #region Callback handlers

        private void ChatCleanReceived(SocketEventData data)
        {
            if (ChatCleanEvent != null)
                ChatCleanEvent();
        }

        /// <summary>
        /// Reads uid as an int, fn as a string and hpt as a bool, and passes them to subscribers in
        /// that order.
        /// </summary>
        private void ChatMessageUserNameUdateReceived(SocketEventData data)
        {
            if (ChatMessageUserNameUdateEvent != null)
                ChatMessageUserNameUdateEvent(data.Data["uid"].AsInt, (string)data.Data["fn"], data.Data["hpt"].AsBool);
        }

        /// <summary>
        /// Payloads without an m field are ignored, so subscribers only receive entries that carry
        /// message text.
        /// </summary>
        void ChatMessageReceived(SocketEventData data)
        {
            if (data.Data.ContainsKey("m") && ChatMessageReceivedEvent != null)
                ChatMessageReceivedEvent(new ChatData(data.Data));
        }

        #endregion

        #region Actions

        /// <summary>
        /// Uses Send rather than SendAndWait, unlike the request methods of the other plugins here.
        /// The room goes out as its integer value under rid.
        /// </summary>
        public void SendMessage(string message, ChatRoomType room)
        {
            Send(RequestBuilder.Build(CHAT_MESSAGE).AddParam("rid", (int)room).AddParam("m", message));
        }

        #endregion
    }
}
