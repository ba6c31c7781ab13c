/*
 * Holds three population counts read once in the constructor from "i", "w" and "p". It is not a
 * BaseData and is not refreshed later.
 */
using SimpleJson;

namespace Data
{
	public class PopulationData
	{
		#region Properties

	    /// <summary>
	    /// idle
	    /// </summary>
	    public int Idle { get; private set; }

	    /// <summary>
	    /// workers
	    /// </summary>
	    public int Workers { get; private set; }

	    /// <summary>
	    /// population
	    /// </summary>
	    public int Population { get; private set; }

	    #endregion

		#region Constructor

	    public PopulationData(JSONNode data)
		{
			Idle = data["i"].AsInt;
			Workers = data["w"].AsInt;
			Population = data["p"].AsInt;
		}

	    #endregion
	}
}
