/*
 * Reads MatId once, from the "et" field of the first element of the received JSON node.
 */
using SimpleJson;

namespace Data
{
    public class MatData : BaseData
    {
        #region Properties

        public int MatId { get; private set; }

        #endregion

        #region Constructor

        public MatData(JSONNode data) : base(data)
        {
            MatId = data[0]["et"].AsInt;
        }

        #endregion
    }
}
