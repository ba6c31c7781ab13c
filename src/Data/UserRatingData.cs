using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Рейтинг юзера.
    /// </summary>
    public class UserRatingData : BaseData
    {
        /// <summary>
        /// Field keys are the server's short names: "rid" holds the rating type, "c" the value and
        /// "p" the place.
        /// </summary>
        public UserRatingData(JSONNode data)
            : base(data)
        {
        }

        /// <summary>
        /// Тип рейтинга.
        /// </summary>
        public RatingType Type
        {
            // Any integer casts to RatingType, so an id with no matching member still produces a
            // value.
            get { return (RatingType)GetCachedInt("rid"); }
        }

        /// <summary>
        /// Значение рейтинга.
        /// </summary>
        public double Value
        {
            get { return GetCachedDouble("c"); }
        }

        /// <summary>
        /// Место в рейтинге.
        /// </summary>
        public int Place
        {
            get { return GetCachedInt("p"); }
        }
    }
}
