/*
 * Parses one chat message in the constructor into properties with private setters, so a later
 * BaseData.Update merge does not change them; afterwards only UpdateName and UpdatePhantom change
 * state, and both raise NameUpdateEvent.
 */
#region

using System;
using Braredex.Vikings.Server.API;
using SimpleJson;

#endregion

namespace Data
{
    public class ChatData : BaseData
    {
        #region ctor

        public ChatData(JSONNode data) : base(data)
        {
            RoomType = (ChatRoomType)data["rid"].AsInt;
            RoomId = data["id"].AsInt;
            UserId = data["uid"].AsInt;
            FirstName = data["fn"].Value;
            LastName = data["ln"].Value;
            Photo = data["ph"].Value;
            Message = data["m"].Value;
            AlianceId = data["aid"].AsInt;
            IsVip = data["v"].AsBool;
            VipLevel = data["vl"].AsInt;
            HasPhantom = data["p"].AsBool;
            AllianceTag = data["at"].Value;
            // "mkid" is preferred, and "kid" is used when "mkid" reads as 0.
            KingdomId = data["mkid"].AsInt;
            Fraction = data["fid"].AsInt;
            if (KingdomId == 0)
            {
                KingdomId = data["kid"].AsInt;
            }
            BaseKingdomId = data["mbid"].AsInt;
            // "t" is seconds since the Unix epoch; the epoch DateTime has an unspecified kind,
            // which ToLocalTime treats as UTC, so t = 3600 gives one hour past the epoch in the
            // device's local time.
            Time = new DateTime(1970, 1, 1).AddSeconds(data["t"].AsDouble).ToLocalTime();
        }

        #endregion

        /// <summary>
        /// Raised with no arguments after the first name or the phantom flag changes.
        /// </summary>
        public event EmptyHandler NameUpdateEvent;

        #region Properties

        public DateTime Time { get; private set; }
        public int UserId { get; private set; }
        public string FirstName { get; private set; }
        public string LastName { get; private set; }
        public string Photo { get; private set; }
        public int AlianceId { get; private set; }
        public ChatRoomType RoomType { get; private set; }
        public int RoomId { get; private set; }
        public string Message { get; private set; }
        public bool IsVip { get; private set; }
        public int VipLevel { get; private set; }
        public int KingdomId { get; private set; }
        public int BaseKingdomId { get; private set; }
        public int Fraction { get; private set; }
        public bool HasPhantom { get; private set; }
        public string AllianceTag { get; private set; }
        public string ChatId { get; private set; }

        #endregion

        /// <summary>
        /// Only FirstName is replaced; LastName keeps its parsed value.
        /// </summary>
        public void UpdateName(string name)
        {
            FirstName = name;
            if (NameUpdateEvent != null) NameUpdateEvent();
        }

        public void UpdatePhantom(bool value)
        {
            HasPhantom = value;
            if (NameUpdateEvent != null) NameUpdateEvent();
        }
    }
}
