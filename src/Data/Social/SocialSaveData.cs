/*
 * Exposes a single Id, read on demand from the "bid" field of the node passed to BaseData.
 */
using SimpleJson;

namespace Data.Social
{
	public class SocialSaveData : BaseData
	{
		#region Properties

        /// <summary>
        /// Id сохранения
        /// </summary>
        public int Id { get { return GetCachedInt("bid"); } }

		#endregion

        #region Constructor

	    public SocialSaveData(JSONNode data) : base(data) {}

	    #endregion
	}
}
