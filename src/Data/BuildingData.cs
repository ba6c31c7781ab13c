/*
 * Base for timed building entries: subclasses decide how the dictionary definition is found, and
 * this class adds level, placement and queue fields, with the queue key used as timer key. The
 * event class gathers city buildings from a socket event, trying three array names in turn.
 */
#region

using System;
using System.Collections.Generic;
using Server;
using SimpleJson;

#endregion

namespace Data
{
    public abstract class BuildingData : TimerData
    {
        public abstract DictionaryInfo.Building Building { get; }
        #region ctor

        public BuildingData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        {
        }

        #endregion

        #region Properties

        public int Id
        {
            get { return GetCachedInt("bid"); }
        }

        public string Key
        {
            get { return GetCachedString("bkk"); }
        }

        public int Level
        {
            get { return GetCachedInt("l"); }
        }

        public int PlacementId
        {
            get { return GetCachedInt("pid"); }
        }

        public int Rotation
        {
            get { return GetCachedInt("r"); }
        }

        public string QueueKey
        {
            get { return GetCachedString("ckk"); }
        }

        public override string TimerKey
        {
            get { return QueueKey; }
        }

        public string DestroyKey
        {
            get { return GetCachedString("dkk"); }
        }

        public virtual bool IsAllianceBuilding { get; set; }

        /// <summary>
        /// Picks the definition for the current Level, e.g. Level 3 returns Levels[3]; null when
        /// the definition is unknown or has no entry for that level.
        /// </summary>
        public DictionaryInfo.BuildingLevel CurrentLevelBuilding
        {
            get
            {
                DictionaryInfo.Building building = Building;
                if (building == null) return null;
                return building.Levels.ContainsKey(Level) ? building.Levels[Level] : null;
            }
        }

        #endregion
    }

    public class BuildingEventData
    {
        #region ctor

        public BuildingEventData(SocketEventData data)
        {
            
            CityId = data.GetInt("cid");

            // The first of "blq", "bld" and "drq" that is present is used, so a payload carrying
            // two yields only the first; with none, List stays empty but CityId is still set.
            JSONArray buildings = data.GetArray("blq");
            if (buildings == null) buildings = data.GetArray("bld");
            if (buildings == null) buildings = data.GetArray("drq");
            if (buildings == null) return;
            foreach (SimpleJson.JSONNode n in buildings)
            {
                // Each building gets the event's city id, which CityBuildingData needs to find its
                // definition when its Id is 0.
                CityBuildingData building = new CityBuildingData(n, data.ReceiveTime);
                building.CityId = CityId;
                List.Add(building);
            }
        }

        #endregion

        #region Properties

        public int CityId { get; private set; }

        public readonly List<BuildingData> List = new List<BuildingData>();

        #endregion
    }
}
