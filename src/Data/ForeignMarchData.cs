/*
 * Models a march from another player. Its user, hero and units all come from the embedded battle
 * party (Party) rather than from top-level fields, while location and loot come from "lcn" and
 * "rss". The constructor also collects the optional "ats" array into AttakersList, building one
 * BattlePartyData from each element's "prt". ForeignMarchEventData reads a socket event's "mnt"
 * array and builds one ForeignMarchData per element. It stamps each one with the event's
 * ReceiveTime so the timer base can compute end times.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    public class ForeignMarchData : MarchBaseData
    {
        #region Reinforces

        /// <summary>
        /// Атакеры подходящие к склонке
        /// </summary>
        public List<BattlePartyData> AttakersList;

        #endregion

        #region Properties
        /// <summary>
        /// key
        /// </summary>
        public string Key
        {
            get { return GetCachedString("nkk"); }
        }

        /// <summary>
        /// timer key
        /// </summary>
        public override string TimerKey
        {
            // The timer is identified by the "nkk" value.
            get { return Key; }
        }

        /// <summary>
        /// player
        /// </summary>
        public override UserData User
        {
            // Requires a party. Party returns null when "prt" is missing, and then this getter
            // throws; the same holds for HasHero, Hero and UnitList.
            get { return Party.User; }
        }

        /// <summary>
        /// location
        /// </summary>
        public override LocationData Location
        {
            get
            {
                return GetCached<LocationData>("lcn");
            }
        }
        /// <summary>
        /// loot
        /// </summary>
        public ResourcesData ResourcesData
        {
            get { return GetCached<ResourcesData>("rss"); }
        }

        #region Hero

        /// <summary>
        /// имеет героя?
        /// </summary>
		public override bool HasHero{
			get { return Party.Hero != null; }
		}

		/// <summary>
		/// герой
		/// </summary>
		public override HeroData Hero{
			get { return Party.Hero; }
		}

		public override int FantomId{
			// Goes through Hero, so it needs both a party and a hero on it.
			get{ return Hero.FantomId;}
		}
        #endregion

        #region Units

        /// <summary>
        /// units
        /// </summary>
        public override List<UnitData> UnitList
        {
            get { return Party.Units.List; }
        }

        #endregion
        public override int CityId
        {
            get { return Location.CityId; }
            // Assignments are discarded, and the value always comes from Location.CityId.
            set { }
        }
        #endregion

        #region Constructor

        public ForeignMarchData(JSONNode data, DateTime receiveTime)
            : base(data, receiveTime)
        {
            JSONArray attackers = (data.ContainsKey("ats")) ? data["ats"].AsArray : null;
            // Created before the early return, so AttakersList is an empty list rather than null
            // when "ats" is absent.
            AttakersList = new List<BattlePartyData>();

            if (attackers == null)
            {
                return;
            }

            foreach (JSONNode attaker in attackers)
            {
                BattlePartyData attackerParty = new BattlePartyData(attaker["prt"]);
                AttakersList.Add(attackerParty);
            }
        }

        #endregion
    }

    public class ForeignMarchEventData
    {
        #region Properties

        /// <summary>
        /// Список маршей
        /// </summary>
        public readonly List<ForeignMarchData> List = new List<ForeignMarchData>();

        #endregion

        #region Constructor

        public ForeignMarchEventData(Server.SocketEventData data)
        {
            JSONArray marches = data.GetArray("mnt");
            // With no "mnt" array, List stays empty.
            if (marches == null)
            {
                return;
            }

            foreach (JSONNode march in marches)
            {
                // Every march shares the event's receive time, so all their remaining times are
                // corrected from the same moment.
                List.Add(new ForeignMarchData(march, data.ReceiveTime));
            }
        }

        #endregion
    }
}
