/*
 * Profile record in the Data.Social namespace, separate from Data.UserData. Every field is read on
 * demand by key. Power is a double, and the register and visit times stay raw uint values with no
 * conversion to DateTime here.
 */
using SimpleJson;

namespace Data.Social
{
	public class UserData : BaseData
	{
		#region Properties

	    public string Username { get { return GetCachedString("n"); } }
	    public string PhotoUrl { get { return GetCachedString("ph"); } }

	    /// <summary>
	    /// Сила
	    /// </summary>
	    public double Power { get { return GetCachedDouble("p"); } }

	    /// <summary>
	    /// Уровень замка
	    /// </summary>
	    public int CastleLevel { get { return GetCachedInt("cl"); } }

	    /// <summary>
	    /// Королевство
	    /// </summary>
	    public int KingdomId { get { return GetCachedInt("kid"); } }

	    /// <summary>
	    /// Время регистрации
	    /// </summary>
	    public uint RegisterTime { get { return GetCachedUInt("r"); } }

	    /// <summary>
	    /// Время последнего захода
	    /// </summary>
	    public uint VisitTime { get { return GetCachedUInt("v"); } }

		public string LoginId { get { return GetCachedString("lid"); } }

		#endregion

		#region Constructor

	    public UserData(JSONNode data) : base(data) {}

	    #endregion
	}
}
