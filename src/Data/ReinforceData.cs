using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Either a reinforcement or a defender, as chosen by the event. The flag picks which key field
    /// Key reads: "rkk" or "dkk".
    /// </summary>
    public class ReinforceData : BaseData
    {
        #region Prperties

        /// <summary>
        /// город к которому подходит подкрепление
        /// </summary>
        public bool IsReinforce { get; private set; }

        /// <summary>
        /// Присоединен ли отряд ассоциации к атаке
        /// </summary>
        public bool IsAssaultTeam { get { return _data.ContainsKey("asid"); } }

        /// <summary>
        /// association key
        /// </summary>
        public string AssaultId
        {
            get { return GetCachedString("asid"); }
        }


        /// <summary>
        /// city
        /// </summary>
        public int CityId { get; private set; }

        /// <summary>
        /// reinforce key
        /// </summary>
        public string Key { get { return GetCachedString(IsReinforce ? "rkk" : "dkk"); } }

        /// <summary>
        /// маркер поддержки, если указан, то будет касаться только указанной склонки в городе
        /// </summary>
        public string ReinforceId { get { return GetCachedString("rid"); } }

        /// <summary>
        /// player
        /// </summary>
        public UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }

        /// <summary>
        /// units
        /// </summary>
        public ArrayData<UnitData> Units
        {
            get { return GetCached<ArrayData<UnitData>>("unt"); }
        }

        /// <summary>
        /// число войск
        /// </summary>
        public int UnitCount
        {
            // Reads Units.List directly, so a node without "unt" fails here, unlike the march
            // counts.
            get
            {
                int count = 0;
                Units.List.ForEach(u => count += u.Total);
                return count;
            }
        }

        /// <summary>
        /// число войск
        /// </summary>
        public int SurvivedUnitCount
        {
            get
            {
                int count = 0;
                Units.List.ForEach(u => count += u.Survived);
                return count;
            }
        }

        #region Hero

        /// <summary>
        /// имеет героя?
        /// </summary>
		public bool HasHero{
			get
            { 
                // An explicit "h" flag wins. Without it, the presence of a hero decides.
                return Contains("h") ? GetCachedBool("h") : Hero != null;
            }
		}

		/// <summary>
		/// герой
		/// </summary>
        public HeroData Hero{
			get
            { 
                var res = GetCached<HeroData>("her");
                return res;
            }
		}

		/// <summary>
		/// Номер фантома героя
		/// </summary>
		public int FantomId{
			get{ return GetCachedInt("fid");}
		}

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// isReinforce and cityId come from the event, not the node, and cannot change afterwards.
        /// </summary>
        public ReinforceData(JSONNode data, bool isReinforce, int cityId)
            : base(data)
        {
            IsReinforce = isReinforce;
            CityId = cityId;
        }

        #endregion
    }

    public class ReinforceEventData
    {
        #region Properties

        /// <summary>
        /// кому пришло событие
        /// </summary>
        public int CityId { get; private set; }

        /// <summary>
        /// Список подкреплений
        /// </summary>
        public readonly System.Collections.Generic.List<ReinforceData> List = new System.Collections.Generic.List<ReinforceData>();


        /// <summary>
        /// Информация о подкреплении и защите, которые приходят всем активным лидерам альянса
        /// </summary>
        public ReinforceData LeaderAllDefence { get; private set; }
        #endregion

        #region Constructor

        /// <summary>
        /// "rnf" takes precedence. Only when it is absent is "def" read, and then the entries are
        /// marked as defenders.
        /// </summary>
        public ReinforceEventData(Server.SocketEventData data)
        {
            CityId = data.GetInt("cid");

            // Подкрепление
            JSONArray reinforces = data.GetArray("rnf");
            bool isReinforce = reinforces != null;

            // Защищающие
            if (reinforces == null)
            {
                reinforces = data.GetArray("def");
            }

            // When neither list exists, this returns before "dfl" is read, so LeaderAllDefence
            // stays null.
            if (reinforces == null)
            {
                return;
            }

            foreach (JSONNode reinforce in reinforces)
            {
                List.Add(new ReinforceData(reinforce, isReinforce, CityId));
            }

            // Always built as a reinforcement with city 0, whichever list was read.
            LeaderAllDefence = new ReinforceData(data.Data["dfl"], true, 0);
            
        }

        #endregion
    }
}
