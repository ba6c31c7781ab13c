/*
 * Wraps one socket message's JSON payload. Setting Data also caches the action name from "e", and
 * ReceiveTime is stamped with the local time at construction. The typed getters all go through
 * GetNode, so a missing key, missing data or empty name yields 0, false or null instead of an
 * exception.
 */
using System;
using SimpleJson;

namespace Server
{
    public class SocketEventData
    {
        private JSONNode _data;
        public SocketEventType Type;
        public int Id;
        public int FunctionId;
        public JSONArray Parameters;
        
        public SocketEventData()
        {
            ReceiveTime = DateTime.Now;
        }

        public JSONNode Data
        {
            get { return _data; }
            set
            {                
                _data = value;

                // Setting null leaves ActionField holding whatever value it had before.
                if (_data == null)
                    return;
                
                ActionField = GetString("e");
            }
        }

        public string ActionField { get; private set; }

        public DateTime ReceiveTime { get; private set; }

        /// <summary>
        /// GetInt, GetLong, GetFloat and GetBool return 0 or false for a missing key; GetString and
        /// GetArray return null.
        /// </summary>
        public int GetInt(string param)
        {
            JSONNode node = GetNode(param);
            return node != null ? node.AsInt : 0;
        }

        public long GetLong(string param)
        {
            JSONNode node = GetNode(param);
            return node != null ? node.AsLong : 0;
        }

        public bool GetBool(string param)
        {
            JSONNode node = GetNode(param);
            return node != null && node.AsBool;
        }

        public float GetFloat(string param)
        {
            JSONNode node = GetNode(param);
            return node != null ? node.AsFloat : 0f;
        }

        public string GetString(string param)
        {
            JSONNode node = GetNode(param);
            return node != null ? node.Value : null;
        }

        public JSONArray GetArray(string param)
        {
            JSONNode node = GetNode(param);
            return node != null ? node.AsArray : null;
        }

        private JSONNode GetNode(string param)
        {
            if (_data == null || string.IsNullOrEmpty(param))
                return null;

            // The ContainsKey check keeps absent keys out of the indexer, so a missing key always
            // comes back as null.
            if (!_data.ContainsKey(param))
                return null;

            return _data[param];
        }
    }
}
