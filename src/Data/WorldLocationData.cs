/*
 * Wraps a world map location with its coordinate and an update time, and answers ownership
 * questions against the current player's city in the game's shared state. The bookmark is looked
 * up by point on first access and then cached.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

using LocationType = Braredex.Vikings.Server.API.Dictionary.LocationType;

namespace Data
{
    /// <summary>
    /// Расширение локации для мира.
    /// </summary>
    public class WorldLocationData
    {
        private BookmarkData _bookmark;

        public WorldLocationData(Point pt, LocationData data, float updateTime = 0)
        {
            Point = pt;
            Data = data;
            UpdateTime = updateTime;
        }

        /// <summary>
        /// Координата локации.
        /// </summary>
        public Point Point { get; private set; }

        /// <summary>
        /// Данные локации.
        /// </summary>
        public LocationData Data { get; private set; }

        /// <summary>
        /// Закладка.
        /// </summary>
        public BookmarkData Bookmark
        {
            get
            {
                // A null result is not cached, so a location without a bookmark repeats the lookup
                // on every access.
                if(_bookmark == null)
                {
                    _bookmark = DataHelper.GetBookmark(Point);
                }

                return _bookmark;
            }
        }

        /// <summary>
        /// Я нахожусь на это локации?
        /// </summary>
        public bool IsMyLocation
        {
            // Compares the point stored in the location data with the city's point; the Point
            // passed to the constructor is not used here.
            get { return Data.Point == CoreBase.Game.User.CurrentCity.Point; }
        }

        /// <summary>
        /// Это моё королевство?
        /// </summary>
        public bool IsMyKingdom
        {
            get
            {
                if(Data != null && Data.Type == LocationType.KingdomCapital)
                {
                    // For a kingdom capital, a city with a phantom whose Z differs from this
                    // location's Z counts as outside, so the result is false before the kingdom
                    // check runs.
                    if(CoreBase.Game.User.CurrentCity.CityPhantom != null && CoreBase.Game.User.CurrentCity.Point.Z != Point.Z)
                    {
                        return false; // база за границай
                    }
                }

                // Otherwise the point's Z coordinate serves as the kingdom id, for example Z 3
                // matches KingdomId 3.
                return Point.Z == CoreBase.Game.User.CurrentCity.KingdomId;
            }
        }

        public float UpdateTime { get; private set; }
    }
}
