/*
 * Models a march owned by the local player, read on demand from its JSON by key, and converts it
 * into a MarchViewData for the map. GetViewData builds the view once and keeps it until Update.
 * For congress invite and help marches, the start point is the source user's location when that is
 * known. Otherwise it is the local player's city looked up by CityId, and the end point is the
 * march user's location. CityId is not read from the JSON: MarchEventData assigns it from the
 * event's "cid" after construction, and GetViewData depends on it. GetSender decides who is shown
 * as the sender.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
    public class MarchData : MarchBaseData
    {
        /// <summary>
        /// Result of GetViewData, cleared by Update.
        /// </summary>
        private MarchViewData _viewData;

        #region Properties

        /// <summary>
        /// key
        /// </summary>
        public string Key
        {
            get { return GetCachedString("mkk"); }
        }

        /// <summary>
        /// timer key
        /// </summary>
        public override string TimerKey
        {
            get { return Key; }
        }

        /// <summary>
        /// direction
        /// </summary>
        public override MarchDirection Direction
        {
            get { return (MarchDirection)GetCachedInt("did"); }
        }

        #region Hero

        /// <summary>
        /// имеет героя?
        /// </summary>
		public override bool HasHero{
			get { return GetCachedBool("h"); }
		}

		/// <summary>
		/// герой
		/// </summary>
		public override HeroData Hero{
			get { return GetCached<HeroData>("her"); }
		}

		public override int FantomId{
			get{ return GetCachedInt("fid");}
		}

        #endregion

        #region Units

        /// <summary>
        /// units
        /// </summary>
        public ArrayData<UnitData> Units
        {
            get { return GetCached<ArrayData<UnitData>>("unt"); }
        }

        /// <summary>
        /// units
        /// </summary>
        public override List<UnitData> UnitList
        {
            // Null when "unt" gives no array object. The base UnitCount and SurvivedUnitCount then
            // count zero.
            get { return Units == null ? null : Units.List; }
        }

        #endregion

        /// <summary>
        /// player
        /// </summary>
        public override UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }

        /// <summary>
        /// location
        /// </summary>
        public override LocationData Location
        {
            // Taken from the user record. GetViewData needs both "usr" and the user's location to
            // be present, because it reads Point and Type from this.
            get { return User.Location; }
        }

        /// <summary>
        /// loot
        /// </summary>
        public BattleResourceData Resources
        {
            get { return GetCached<BattleResourceData>("rss"); }
        }

        /// <summary>
        /// source user
        /// </summary>
        public UserData Source
        {
            get { return GetCached<UserData>("src"); }
        }

        /// <summary>
        /// mining capacity
        /// </summary>
        public int MiningCapacity
        {
            get { return GetCachedInt("c"); }
        }

        /// <summary>
        /// mining speed
        /// </summary>
        public int MiningSpeed
        {
            get { return GetCachedInt("m"); }
        }

        /// <summary>
        /// added gold
        /// </summary>
        public int MinedGold
        {
            get { return GetCachedInt("g"); }
        }

        /// <summary>
        /// monster
        /// </summary>
        public CompetitionMonsterData Monster
        {
            get { return GetCached<CompetitionMonsterData>("mns"); }
        }

        #endregion

        #region Constructor

        public MarchData(JSONNode data, DateTime receiveTime)
            : base(data, receiveTime)
        {
        }

        #endregion

        #region Base methods

        public override void Update(BaseData data)
        {
            base.Update(data);
            // base.Update refreshes the data and times first, and only then is the view built from
            // the old values dropped.
            _viewData = null;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Получить для отрисовки
        /// </summary>
        public MarchViewData GetViewData()
        {
            if (_viewData == null)
            {
                _viewData = new MarchViewData();
                _viewData.HasHero = HasHero;
                _viewData.IsMyMarch = true;
                _viewData.IntKey = Key;
                _viewData.Type = Type;

                // Congress invite and help marches start at the source user's location when Source
                // and its location exist. Every other type, and these two when that location is
                // missing, start from the local player's city with this CityId.
                switch (_viewData.Type)
                {
                    case MarchType.CongressInvite:
                    case MarchType.CongressHelp:
                        if (Source != null && Source.Location != null)
                            _viewData.StartPoint = Source.Location.Point;
                        else
                            _viewData.StartPoint = CoreBase.Game.User.GetCity(CityId).Point;
                        break;

                    default:
                        // Requires CityId to name one of the local player's cities. This is why
                        // MarchEventData sets CityId right after construction.
                        _viewData.StartPoint = CoreBase.Game.User.GetCity(CityId).Point;
                        break;
                }

                // KingdomId follows the kingdom of the start point, not of the destination.
                _viewData.KingdomId = _viewData.StartPoint.Z;

                // Always City, even when the start point came from Source's location.
                _viewData.StartPointType = LocationType.City;

                // Read once into a local because Location goes through User on each access.
                LocationData location = Location;
                _viewData.EndPoint = location.Point;
                _viewData.EndPointType = location.Type;
                _viewData.Direction = Direction;
                _viewData.StartTime = StartTime;
                _viewData.EndTime = EndTime;

                _viewData.Sender = GetSender();
            }

            return _viewData;
        }

        /// <summary>
        /// Chooses the displayed sender in three ordered checks. If the party's user is the local
        /// player, that user is returned, even for a relocation march, because this check runs
        /// first. Otherwise a relocation march gets null, and any other march gets User from "usr".
        /// </summary>
        private UserData GetSender()
        {
            if (Party != null && Party.User != null && CoreBase.Game.User.Id == Party.User.Id)
                return Party.User;

            if (Type == MarchType.Relocation)
                return null;

            return User;
        }


        #endregion
    }

    public class MarchEventData
    {
        #region Properties

        /// <summary>
        /// кому пришло событие
        /// </summary>
        public int CityId { get; private set; }

        /// <summary>
        /// Список маршей
        /// </summary>
        public readonly List<MarchData> List = new List<MarchData>();

        #endregion

        #region Constructor

        public MarchEventData(Server.SocketEventData data)
        {
            // Read before the array so every march built below can carry it.
            CityId = data.GetInt("cid");
            JSONArray marches = data.GetArray("mrq");
            if (marches == null)
            {
                return;
            }

            foreach (JSONNode march in marches)
            {
                // CityId is set by the object initializer, after the constructor chain (including
                // ProcessTime) has run. GetViewData relies on it later.
                MarchData assaultData = new MarchData(march, data.ReceiveTime) { CityId = CityId };
                List.Add(assaultData);
            }
        }

        #endregion
    }
}
