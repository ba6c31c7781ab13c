using SimpleJson;

namespace Data
{
	/// <summary>
	/// A player profile as it arrives with marches, ratings and other events.
	/// </summary>
	public class UserData : BaseData
	{
		#region Properties

	    /// <summary>
	    /// Идентификатор
	    /// </summary>
	    public int Id
	    {
	        get { return GetCachedInt("uid"); }
	    }

	    /// <summary>
	    /// Фракция
	    /// </summary>
	    public int Fraction
	    {
	        get { return GetCachedInt("fid"); }
	    }

	    /// <summary>
	    /// Уровень пользователя
	    /// </summary>
	    public int UserLevel
	    {
	        get { return GetCachedInt("ul"); }
	    }

	    /// <summary>
	    /// Уровень города
	    /// </summary>
	    public int CityLevel
	    {
	        get { return GetCachedInt("cl"); }
	    }

	    /// <summary>
	    /// Сила
	    /// </summary>
	    public double PowerTotal
	    {
	        get { return GetCachedDouble("pwr"); }
	    }

	    /// <summary>
	    /// VIP Уровень
	    /// </summary>
	    public int VipLevel
	    {
	        get { return GetCachedInt("vl"); }
	    }

        /// <summary>
        /// Имя
        /// </summary>
        public string Name
        {
            get
            {
                string name = GetCachedString("fn");
                // Falls back to "f" when "fn" is missing or empty.
                return string.IsNullOrEmpty(name) ? GetCachedString("f") : name;
            }
        }
	    
	    /// <summary>
        /// Фотография
        /// </summary>
        public string Photo
        {
            get
            {
                string photo = GetCachedString("ph");
                // Falls back to "p" when "ph" is missing or empty.
                return string.IsNullOrEmpty(photo) ? GetCachedString("p"): photo;
            }
        }

	    /// <summary>
	    /// Данные о местоположении игрока
	    /// </summary>
	    public LocationData Location
	    {
	        get { return GetCached<LocationData>("lcn"); }
	    }

	    /// <summary>
	    /// Данные об ассоциации
	    /// </summary>
	    public AllianceData Alliance
	    {
	        get { return GetCached<AllianceData>("aln"); }
	    }

	    /// <summary>
	    /// phantom info
	    /// </summary>
	    public CityPhantomData CityPhantom
	    {
	        get { return GetCached<CityPhantomData>("phn"); }
	    }

	    #endregion

		#region Constructor

	    public UserData(JSONNode data) : base(data)
	    {
	    }

	    #endregion
	}
}
