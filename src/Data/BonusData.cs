/*
 * Wraps a bonus entry, casting its "bid" field to BonusType and reading its value as a float;
 * missing fields read as 0.
 */
#region

using Braredex.Vikings.Server.API;
using SimpleJson;

#endregion

namespace Data
{
    public class BonusData : BaseData
    {
        #region ctor

        public BonusData(JSONNode data) : base(data)
        {
        }

        #endregion

        #region Properties

        public BonusType Id
        {
            get { return (BonusType)GetCachedInt("bid"); }
        }

        public float Value
        {
            get { return GetCachedFloat("v"); }
        }

        #endregion
    }
}
