/*
 * Timed city resource stock: it holds a stored amount, a per-second gain split into parts and a
 * capacity, and time processing projects the amount forward to now. The event class builds one per
 * "rss" entry, or one from the whole payload when that array is missing, keyed by resource type.
 */
#region

using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using SimpleJson;
using UnityEngine;

#endregion

namespace Data
{
    public class CityResourceData : TimerData
    {
        private double? _value;

        #region ctor

        public CityResourceData(JSONNode data) : this(data, DateTime.Now)
        {
        }

        public CityResourceData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        {
        }

        #endregion

        #region Properties

        public ResourceType Id
        {
            get { return (ResourceType)GetCachedInt("rid"); }
        }

        /// <summary>
        /// Reads the same "rid" field as Id, cast to the alliance resource enum instead.
        /// </summary>
        public AllianceResourceType AllianceResourceId
        {
            get { return (AllianceResourceType)GetCachedInt("rid"); }
        }

        public float Gain
        {
            get { return GetCachedFloat("g"); }
        }

        public float GainBase
        {
            get { return GetCachedFloat("t"); }
        }

        public float GainResearch
        {
            get { return GetCachedFloat("r"); }
        }

        public float GainBoost
        {
            get { return GetCachedFloat("b"); }
        }

        public float GainWild
        {
            get { return GetCachedFloat("w"); }
        }

        public float UnitsGain
        {
            get { return GetCachedFloat("u"); }
        }

        public long Capacity
        {
            get { return GetCachedLong("c"); }
        }

        /// <summary>
        /// Gain is per second, so a gain of 0.5 gives 1800 per hour after rounding.
        /// </summary>
        public int GainHour
        {
            get { return Mathf.RoundToInt(Gain * 3600); }
        }

        public int UnitsGainHour
        {
            get { return Mathf.RoundToInt(UnitsGain * 3600); }
        }

        /// <summary>
        /// Reads "v" lazily into _value; a value set here replaces it until ProcessTime clears it.
        /// </summary>
        public double Value
        {
            get
            {
                if (!_value.HasValue)
                {
                    _value = GetCachedDouble("v");
                }
                return _value.Value;
            }
            set { _value = value; }
        }

        /// <summary>
        /// Clearing _value makes the projection start from the stored "v". A stock already over
        /// capacity while gaining is left as is; otherwise elapsed seconds since ReceiveTime times
        /// Gain are added, floored at 0 and capped at Capacity when gaining: v = 100, Gain = 0.5,
        /// 60 s, Capacity 120 gives 130, capped to 120; Gain = -2 over 60 s gives 0.
        /// </summary>
        protected override void ProcessTime(DateTime receiveTime)
        {
            base.ProcessTime(receiveTime);
            _value = null;
            if (Value > Capacity && Gain > 0) return;
            TimeSpan timePassed = DateTime.Now - ReceiveTime;
            Value = Math.Max(Value + timePassed.TotalSeconds * Gain, 0);
            if (Value > Capacity && Gain > 0)
            {
                Value = Capacity;
            }
        }

        #endregion
    }

    public class CityResourceEventData
    {
        #region Properties

        public readonly Dictionary<ResourceType, CityResourceData> Resources =
            new Dictionary<ResourceType, CityResourceData>();

        #endregion

        #region ctor

        public CityResourceEventData(SocketEventData data)
        {
            CityId = data.GetInt("cid");

            JSONArray resources = data.GetArray("rss");
            if (resources == null)
            {
                var resourceData = new CityResourceData(data.Data, data.ReceiveTime);
                Resources[resourceData.Id] = resourceData;
                return;
            }

            foreach (JSONNode n in resources)
            {
                var resourceData = new CityResourceData(n, data.ReceiveTime);
                Resources[resourceData.Id] = resourceData;
            }
        }

        #endregion

        public int CityId { get; private set; }
    }
}
