/*
 * Parses a user's statistics and ratings from JSON into two dictionaries. The constructor fills
 * Statistics from the "stt" array, keyed by each entry's "sid", and reads the VIP level and last
 * visit. It then fills Ratings from the "rtn" array, where each element is wrapped in
 * UserRatingData and keyed by its own rating type. User and hero data are not parsed here and are
 * fetched through cached lookups by key when accessed.
 */
using System.Collections.Generic;
using SimpleJson;
using Braredex.Vikings.Server.API;
using System;
using Server;

namespace Data {
    /// <summary>
    /// Класс управляющий данными статистики и рейтинга пользователя.
    /// </summary>
    public class UserStatistic : BaseData
    {
        public readonly Dictionary<StatisticType, double> Statistics = new Dictionary<StatisticType, double>();
        public Dictionary<RatingType, UserRatingData> Ratings = new Dictionary<RatingType, UserRatingData>();

        public UserStatistic(JSONNode data)
            : base(data)
        {
            var statistics = GetJsonNode("stt").AsArray;
            foreach (JSONNode stat in statistics)
            {
                // Indexer assignment rather than Add, so a repeated sid overwrites the earlier
                // count instead of throwing.
                Statistics [(StatisticType)stat["sid"].AsInt] = stat["c"].AsDouble;
            }

            UserVipLevel = GetJsonNode("vl").AsInt;
            LastVisit = GetJsonNode("lv").AsInt;

            statistics = GetJsonNode("rtn").AsArray;
            foreach (JSONNode rating in statistics)
            {
                var ratingData = new UserRatingData(rating);
                // Likewise, a repeated rating type keeps only the last entry.
                Ratings[ratingData.Type] = ratingData;
            }
        }

        /// <summary>
        /// Данные игрока.
        /// </summary>
        public UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }

        /// <summary>
        /// Данные полководца.
        /// </summary>
        public HeroData Hero
        {
            get { return GetCached<HeroData>("her"); }
        }

        /// <summary>
        /// VIP уровень пользователя.
        /// </summary>
        public int UserVipLevel { get; private set; }

        /// <summary>
        /// Время последнего визита (секунды).
        /// </summary>
        public int LastVisit { get; private set; }
    }
}
