/*
 * Describes one present as a set of typed fields read on demand from its JSON by key. The
 * constructor only passes the node to BaseData. Type comes from "pid", and the jewelry, material,
 * item, unit and resource fields are each read independently of it.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
	public class PresentData : BaseData
	{
		#region Properties

	    /// <summary>
	    /// type
	    /// </summary>
	    public PresentType Type
	    {
	        get { return (PresentType) GetCachedInt("pid"); }
	    }

	    /// <summary>
	    /// jewelry id
	    /// </summary>
	    public int JewelryId
	    {
	        get { return GetCachedInt("jid"); }
	    }

	    /// <summary>
	    /// material id
	    /// </summary>
	    public int MaterialId
	    {
	        get { return GetCachedInt("mid"); }
	    }

        /// <summary>
        /// The material class comes from "cid", separate from MaterialId in "mid".
        /// </summary>
        public MaterialClassType MaterialClassType
        {
            get { return (MaterialClassType)GetCachedInt("cid"); }
        }

	    /// <summary>
	    /// value
	    /// </summary>
	    public int Value
	    {
	        get { return GetCachedInt("v"); }
	    }

	    /// <summary>
	    /// item id
	    /// </summary>
	    public int ItemId
	    {
	        get { return GetCachedInt("iid"); }
	    }
		
		public UnitId UnitId
		{
			// The raw int is cast straight to the enum with no range check, so an unknown id
			// becomes an unnamed UnitId value.
			get { return (UnitId)GetCachedInt("uid"); }
		}
		
		public ResourceType Resource
		{
			get { return (ResourceType)GetCachedInt("rid"); }
		}

	    #endregion

		#region Constructor

	    public PresentData(JSONNode data)
            : base(data)
		{
		}

	    #endregion
	}
}
