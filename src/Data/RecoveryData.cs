/*
 * Parses unit recovery events for a city into RecoveryData timers. RecoveryData exposes one item
 * read on demand from its JSON, plus a settable Units map that only the legacy path fills.
 * RecoveryEventData chooses a target list by what the event holds. The "unt" array fills
 * UnitsList; without it, the "lrr" array fills QueueList with per-item unit maps. The two-argument
 * constructor fills RemovedList from "unt" instead. Each item is stamped with the event's city id
 * and receive time.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System;

namespace Data
{
    public class RecoveryData : TimerData
    {
        #region Properties

        /// <summary>
        /// тип юнита
        /// </summary>
        public UnitId Id
        {
            get { return (UnitId)GetCachedInt("uid"); }
        }

        /// <summary>
        /// количество
        /// </summary>
        public int Count
        {
            get { return GetCachedInt("c"); }
        }

        /// <summary>
        /// queue
        /// </summary>
        public string QueueKey
        {
            get { return GetCachedString("lkk"); }
        }

        /// <summary>
        /// timer key
        /// </summary>
        public override string TimerKey
        {
            // Timer identity comes from the "lkk" queue key.
            get { return QueueKey; }
        }

        /// <summary>
        /// remove count
        /// </summary>
        public int RemoveCount
        {
            get { return GetCachedInt("cnt"); }
        }

        /// <summary>
        /// units (для старого события)
        /// </summary>
        public Dictionary<UnitId, int> Units { get; set; }

        #endregion

        #region Constructor

        public RecoveryData(JSONNode data, DateTime receiveTime)
            : base(data, receiveTime)
        {
        }

        #endregion
    }

    public class RecoveryEventData
    {
        #region Properties

        /// <summary>
        /// города, которому пришло событие
        /// </summary>
        public int CityId { get; private set; }

        /// <summary>
        /// список юнитов
        /// </summary>
        public readonly List<RecoveryData> UnitsList = new List<RecoveryData>();

        /// <summary>
        /// очередь восстановления
        /// </summary>
        public readonly List<RecoveryData> QueueList = new List<RecoveryData>();

        /// <summary>
        /// список юнитов на удаление
        /// </summary>
        public readonly List<RecoveryData> RemovedList = new List<RecoveryData>();

        #endregion

        #region Constructor

        public RecoveryEventData(Server.SocketEventData data)
        {
            // Read first so every item built below can carry the city.
            CityId = data.GetInt("cid");

            // "unt" takes priority, and when it is present the "lrr" branch is skipped entirely.
            JSONArray units = data.GetArray("unt");
            // Для совместимости с совсем старыми клиентами:
            if (units == null)
            {
                units = data.GetArray("lrr");

                // Both arrays missing leaves all three lists empty.
                if (units == null)
                {
                    return;
                }

                foreach (JSONNode unitData in units)
                {
                    RecoveryData recoveryData = new RecoveryData(unitData, data.ReceiveTime);

                    // The `as` cast gives null when "unt" is not an array, and then Units stays
                    // null for this item.
                    JSONArray criples = unitData["unt"] as JSONArray;
                    if (criples != null)
                    {
                        recoveryData.Units = new Dictionary<UnitId, int>();

                        foreach (JSONNode item in criples)
                        {
                            // Dictionary.Add throws ArgumentException if the same unit id appears
                            // twice in one item's list.
                            recoveryData.Units.Add((UnitId)item["uid"].AsInt, item["c"].AsInt);
                        }
                    }

                    recoveryData.CityId = CityId;
                    QueueList.Add(recoveryData);
                }
            }
            else
            {
                foreach (JSONNode unitData in units)
                {
                    RecoveryData recoveryData = new RecoveryData(unitData, data.ReceiveTime) { CityId = CityId };

                    UnitsList.Add(recoveryData);
                }
            }
        }

        /// <summary>
        /// только для совместимости с RMS
        /// </summary>
        public RecoveryEventData(Server.SocketEventData data, bool isRemove)
        {
            // Reads the same "unt" array as the other constructor, but puts every item into
            // RemovedList and has no "lrr" fallback.
            CityId = data.GetInt("cid");

            JSONArray recovery = data.GetArray("unt");
            if (recovery == null)
            {
                return;
            }

            foreach (JSONNode unit in recovery)
            {
                RecoveryData recoveryData = new RecoveryData(unit, data.ReceiveTime) { CityId = CityId };
                
                RemovedList.Add(recoveryData);
            }
        }

        #endregion
    }
}
