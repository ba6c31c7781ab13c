/*
 * Sends game requests over the shared server connection and can hold later requests back while one
 * awaits its reply. A request with a WaitCommand is sent only when nothing is awaited; otherwise
 * it joins a static queue shared by all plugins. While waiting, the plugin listens to server
 * events and to act.err. The matching event or an error ends the wait and raises Waiting with
 * Finish or Error. After a success only, the next queued request is sent. SingleInstance requests
 * are dropped when an identical request is awaited or queued.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Server
{
    public class BasePlugin
    {
        #region Private fields

        /// <summary>
        /// Requests held while a reply is awaited, shared by every plugin instance and sent one at
        /// a time in arrival order.
        /// </summary>
        private static readonly Queue<RequestBuilder> _queueCommandData = new Queue<RequestBuilder>();
        /// <summary>
        /// The plugin whose handlers were subscribed for the current wait, so another instance can
        /// end the wait and still remove the right delegates.
        /// </summary>
        private static BasePlugin _waitingPlugin;

        #endregion //fields

        #region Public methods

        /// <summary>
        /// Raised with the command name, Start, Finish or Error, and an error code that is 0 unless
        /// an act.err supplies eid.
        /// </summary>
        public static event Parameter3Handler<string, CommandWaitingType, int> Waiting;

        protected void SendAndWait(RequestBuilder request)
        {
            // The request waits for a server event named the same as its own command.
            request.WaitCommand = request.Command;
            Send(request);
        }

        protected void Send(RequestBuilder request)
        {
            // Requests made while disconnected are logged and discarded, not queued.
            if (CoreBase.Socket == null || !CoreBase.Socket.IsGameConnected)
            {
                CoreBase.LogWarning("Sending message '{2}' while socket not exist or not connected.\nSocket '{0}', game connected '{1}'", CoreBase.Socket, CoreBase.Socket != null && CoreBase.Socket.IsGameConnected, request.ToString());
                return;
            }

            if (request.SingleInstance)
            {
                // Requests count as equal when their sorted string forms match, so two with the
                // same content are duplicates even if their fields were added in a different
                // order.
                if (IsWaitCommand && !string.IsNullOrEmpty(WaitingCommandData) && WaitingCommandData == request.ToSortedString())
                {
                    CoreBase.LogWarning("Duplicate send of single instance command: '{0}'", request.Command);
                    return;
                }
                if (_queueCommandData.Any(req => req.ToSortedString() == request.ToSortedString()))
                {
                    CoreBase.LogWarning("Duplicate send of single instance command: '{0}'", request.Command);
                    return;
                }
            }

            // Requests without a WaitCommand skip the queue and go out at once, even while another
            // command is awaited.
            if (!string.IsNullOrEmpty(request.WaitCommand))
            {
                if (IsWaitCommand)
                {
                    _queueCommandData.Enqueue(request);
                }
                else
                {
                    CoreBase.Server.SendGameMessage(request.ToString());
                    // The server gets the plain string form, while WaitingCommandData keeps the
                    // sorted form for the duplicate checks above.
                    WaitCommand(request.WaitCommand);
                    WaitingCommandData = request.ToSortedString();
                }
            }
            else
            {
                CoreBase.Server.SendGameMessage(request.ToString());
            }
        }

        #endregion //methods

        #region Wait command

        public static bool IsWaitCommand
        {
            get { return !string.IsNullOrEmpty(WaitingCommand); }
        }

        public static string WaitingCommand { get; private set; }
        public static string WaitingCommandData { get; private set; }
        /// <summary>
        /// Refuses a second wait and an empty command name, logging an error and leaving the
        /// current state as it is.
        /// </summary>
        private void WaitCommand(string command)
        {
            if (!string.IsNullOrEmpty(WaitingCommand))
            {
                CoreBase.LogError("Already wait command: executed '{0}', waiting '{1}'", command, WaitingCommand);
                return;
            }

            if (string.IsNullOrEmpty(command))
            {
                CoreBase.LogError("Wait empty command");
                return;
            }
            WaitingCommand = command;
            _waitingPlugin = this;
            CoreBase.Server.Event += EventHandler;
            CoreBase.Server.AddServerEventListener("act.err", ErrorHandler);

            Parameter3Handler<string, CommandWaitingType, int> temp = Waiting;
            if (temp != null)
            {
                temp(WaitingCommand, CommandWaitingType.Start, 0);
            }
        }

        private void StopWait(bool error = false, int errorCode = 0)
        {
            if (string.IsNullOrEmpty(WaitingCommand))
            {
                return;
            }

            // The handlers were added as delegates of the waiting plugin, so they are removed
            // through that instance; this is the fallback when no plugin is recorded.
            BasePlugin plugin = _waitingPlugin ?? this;
            _waitingPlugin = null;
            CoreBase.Server.Event -= plugin.EventHandler;
            CoreBase.Server.RemoveServerEventListener("act.err", plugin.ErrorHandler);
            
            string command = WaitingCommand;
            WaitingCommand = null;
            WaitingCommandData = null;

            Parameter3Handler<string, CommandWaitingType, int> temp = Waiting;
            if (temp != null)
            {
                temp(command, error ? CommandWaitingType.Error : CommandWaitingType.Finish, errorCode);
            }

            // After an error the queue is kept but nothing is sent from it. Queued requests stay
            // pending until a later wait finishes successfully or Cleanup runs.
            if (error)
            {
                return;
            }

            if (_queueCommandData.Count == 0)
            {
                return;
            }

            // The dequeued request still has its WaitCommand and no wait is active now, so Send
            // transmits it and starts the next wait.
            Send(_queueCommandData.Dequeue());
        }

        /// <summary>
        /// Drops every queued request and ends any active wait as an error, which raises Waiting
        /// with Error and code 0.
        /// </summary>
        public void Cleanup()
        {
            _queueCommandData.Clear();
            StopWait(true);
        }

        private void ErrorHandler(SocketEventData data)
        {
            StopWait(true, data.GetInt("eid"));
        }

        /// <summary>
        /// Any server event whose name matches the awaited command, ignoring case, ends the wait
        /// successfully; all other events are ignored.
        /// </summary>
        private void EventHandler(SocketEventData data)
        {
            string cmd = data.GetString("e");
            if (string.Compare(cmd, WaitingCommand, StringComparison.CurrentCultureIgnoreCase) != 0)
            {
                return;
            }
            StopWait();
        }

        #endregion //wait

        #region Utils

        /// <summary>
        /// Copies the keys into a JSON array in list order; for an empty list the upper bound is -1
        /// and the array stays empty.
        /// </summary>
        protected JSONArray GetKeysArray(List<string> keys)
        {
            var result = new JSONArray();

            for (int i = 0, count = keys.Count - 1; i <= count; i++)
            {
                result.Add(keys[i]);
            }

            return result;
        }

        protected JSONArray GetKeysArray(List<int> keys)
        {
            var result = new JSONArray();

            for (int i = 0, count = keys.Count - 1; i <= count; i++)
            {
                result.Add(keys[i]);
            }

            return result;
        }

        /// <summary>
        /// Each entry becomes an object with iid set to the key and c set to the count: {5: 2}
        /// gives [{"iid":5,"c":2}].
        /// </summary>
        protected JSONArray GetItemsArray(Dictionary<int, int> items)
        {
            var result = new JSONArray();

            foreach (var item in items)
            {
                var obj = new JSONClass();
                obj["iid"] = item.Key;
                obj["c"] = item.Value;

                result.Add(obj);
            }

            return result;
        }

        /// <summary>
        /// Each entry becomes an object with rid set to the enum's integer value and v set to the
        /// amount.
        /// </summary>
        protected JSONArray GetResourceArray(Dictionary<ResourceType, int> resource)
        {
            JSONArray result = new JSONArray();
            foreach (var pair in resource)
            {
                var obj = new JSONClass();
                obj["rid"] = (int)pair.Key;
                obj["v"] = pair.Value;

                result.Add(obj);
            }

            return result;
        }
        #endregion //utils
    }
}
