/*
 * Wraps a march record belonging to another player in a timer entity whose fields are read on
 * demand from the JSON by key, and turns it into a MarchViewData for drawing. Start point, end
 * point and the view object are each built on first access and held in fields. Update calls the
 * base update and then clears all three, so the next read rebuilds them from the new data. Id is
 * taken once from "mid" in the constructor, and Update here does not change it.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System;

namespace Data
{
    public class EnemyMarchData : TimerData
    {
        /// <summary>
        /// Built by StartPoint from "xf"/"yf" and KingdomId. Null means it has not been built yet
        /// or was cleared by Update.
        /// </summary>
        private Point _startPoint;
        private Point _endPoint;
        /// <summary>
        /// Result of GetViewData, kept until Update clears it.
        /// </summary>
        private MarchViewData _viewData;
        public string Id { get; protected set; }

        public int KingdomId
        {
            get { return GetCachedInt("kid"); }
        }

        public LocationType LocationTypeFrom
        {
            get { return (LocationType)GetCachedInt("lif"); }
        }

        public LocationType LocationTypeTo
        {
            get { return (LocationType)GetCachedInt("lit"); }
        }

        public MarchType Type
        {
            get { return (MarchType)GetCachedInt("tid"); }
        }

        public UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }

        public MarchDirection Direction
        {
            get { return (MarchDirection)GetCachedInt("did"); }
        }

        public Point StartPoint
        {
            get
            {
                if (_startPoint == null)
                {
                    // KingdomId becomes the third coordinate, so the point's Z is the kingdom id
                    // read at first access.
                    _startPoint = new Point(GetCachedInt("xf"), GetCachedInt("yf"), KingdomId);
                }
                return _startPoint;
            }
        }

        public Point EndPoint
        {
            get
            {
                if (_endPoint == null)
                {
                    _endPoint = new Point(GetCachedInt("xt"), GetCachedInt("yt"), KingdomId);
                }
                return _endPoint;
            }
        }

        public EnemyMarchData(JSONNode data, DateTime receiveTime)
            : base(data, receiveTime)
        {
            Id = data["mid"].Value;
        }

        public override void Update(BaseData data)
        {
            base.Update(data);
            // Cleared after base.Update so the next StartPoint, EndPoint or GetViewData read
            // rebuilds from the updated fields.
            _startPoint = null;
            _endPoint = null;
            _viewData = null;
        }

        public MarchViewData GetViewData()
        {
            if (_viewData == null)
            {
                _viewData = new MarchViewData();
                // IsMyMarch is fixed to false, and the key goes into StringKey as the string Id.
                _viewData.IsMyMarch = false;
                _viewData.KingdomId = KingdomId;
                _viewData.StringKey = Id;
                _viewData.Sender = User;
                _viewData.StartPoint = StartPoint;
                _viewData.StartPointType = LocationTypeFrom;
                _viewData.EndPoint = EndPoint;
                _viewData.EndPointType = LocationTypeTo;
                _viewData.Type = Type;
                _viewData.Direction = Direction;
                // The times are copied when the view is built. A later ProcessTime change reaches
                // the view only after Update clears the cache.
                _viewData.StartTime = StartTime;
                _viewData.EndTime = EndTime;
            }

            return _viewData;
        }
    }
}
