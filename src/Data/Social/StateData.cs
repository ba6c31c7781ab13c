/*
 * Exposes three boolean flags read on demand from the "fb", "gc" and "gp" fields. The constructor
 * only hands the node to BaseData.
 */
using SimpleJson;

namespace Data.Social
{
    public class StateData : BaseData
    {
        #region Properties

        public bool IsFacebook { get { return GetCachedBool("fb"); } }
        public bool IsGameCenter { get { return GetCachedBool("gc"); } }
        public bool IsPlayGames { get { return GetCachedBool("gp"); } }

        #endregion

        #region Constructor

        public StateData(JSONNode data) : base(data) {}

        #endregion
    }
}
