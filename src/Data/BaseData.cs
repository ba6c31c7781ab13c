/*
 * Base wrapper around one JSON object. Subclasses read fields through typed getters that give a
 * default when a key is missing, and nested objects are built on demand and cached by type and
 * key. Update merges another object's fields into this one and empties that cache, so nested
 * objects are rebuilt from the merged data on next access.
 */
#region

using System;
using System.Collections.Generic;
using SimpleJson;

#endregion

namespace Data
{
    public class BaseData
    {
        #region Variables

        protected readonly JSONNode _data;
        /// <summary>
        /// Keyed by both type and field name, so one field read as two types gives two separate
        /// instances; the dictionary is created only on first use.
        /// </summary>
        private Dictionary<KeyValuePair<Type, string>, object> _cache;

        #endregion

        #region ctor

        public BaseData(JSONNode data)
        {
            _data = data;
        }

        #endregion

        #region Properties

        protected int ServerTime
        {
            get { return (int)CoreBase.Game.ServerTime; }
        }

        #endregion

        public string GetData()
        {
            return _data.ToString();
        }

        #region Methods

        /// <summary>
        /// Incoming keys overwrite or add fields, and keys the incoming data lacks keep their old
        /// values; clearing the cache keeps GetCached results in step with the merged JSON.
        /// </summary>
        public virtual void Update(BaseData data)
        {
            foreach (string key in data._data.GetKeys())
            {
                _data[key] = data._data[key];
            }

            if (_cache != null)
            {
                _cache.Clear();
            }
        }
        
        /// <summary>
        /// On a cache miss T is built through its public constructor taking the field's JSON node.
        /// A missing field returns null and is not cached, so it is checked again on every call.
        /// </summary>
        protected T GetCached<T>(string name) where T : class
        {
            var key = new KeyValuePair<Type, string>(typeof(T), name);
            object obj = null;
            if (_cache == null || !_cache.TryGetValue(key, out obj))
            {
                if (!_data.ContainsKey(name)) return null;
                obj = (T)Activator.CreateInstance(typeof(T), _data[name]);
                if (_cache == null)
                {
                    _cache = new Dictionary<KeyValuePair<Type, string>, object>();
                }
                _cache[key] = obj;
            }
            return (T)obj;
        }

        /// <summary>
        /// Same as the one-argument form, for types whose constructor takes the node and a receive
        /// time.
        /// </summary>
        protected T GetCached<T>(string name, DateTime receiveTime) where T : class
        {
            var key = new KeyValuePair<Type, string>(typeof(T), name);
            object obj = null;
            if (_cache == null || !_cache.TryGetValue(key, out obj))
            {
                if (!_data.ContainsKey(name)) return null;
                obj = (T)Activator.CreateInstance(typeof(T), _data[name], receiveTime);
                if (_cache == null)
                {
                    _cache = new Dictionary<KeyValuePair<Type, string>, object>();
                }
                _cache[key] = obj;
            }
            return (T)obj;
        }

        /// <summary>
        /// Writes straight into the JSON without touching the cache, so only the plain getters
        /// below see the new value.
        /// </summary>
        protected void SetCached(string name, int value)
        {
            _data[name] = value;
        }

        /// <summary>
        /// Despite their names, these getters read the JSON on every call; a missing key gives 0,
        /// false or an empty string.
        /// </summary>
        protected int GetCachedInt(string name)
        {
            if (!_data.ContainsKey(name)) return 0;
            return _data[name].AsInt;
        }

        protected long GetCachedLong(string name)
        {
            if (!_data.ContainsKey(name)) return 0;
            return _data[name].AsLong;
        }

        protected uint GetCachedUInt(string name)
        {
            if (!_data.ContainsKey(name)) return 0;
            return _data[name].AsUInt;
        }

        protected float GetCachedFloat(string name)
        {
            if (!_data.ContainsKey(name)) return 0;
            return _data[name].AsFloat;
        }

        protected double GetCachedDouble(string name)
        {
            if (!_data.ContainsKey(name)) return 0;
            return _data[name].AsDouble;
        }

        protected bool GetCachedBool(string name)
        {
            if (!_data.ContainsKey(name)) return false;
            return _data[name].AsBool;
        }

        protected string GetCachedString(string name)
        {
            if (!_data.ContainsKey(name)) return String.Empty;
            return _data[name].Value;
        }

        protected JSONNode GetJsonNode(string name)
        {
            return _data[name];
        }

        protected bool Contains(string name)
        {
            return _data.ContainsKey(name);
        }

        #endregion
    }
}
