/*
 * Exposes one save id, read on demand from the "bid" field of the node given to the constructor.
 */
using SimpleJson;

namespace Data.Social
{
	public class SocialRestoreData : BaseData
	{
		#region Properties

        /// <summary>
        /// Id сохранения
        /// </summary>
        public int Id { get { return GetCachedInt("bid"); } }

		#endregion

        #region Constructor

	    public SocialRestoreData(JSONNode data) : base(data) {}

	    #endregion
	}
}
