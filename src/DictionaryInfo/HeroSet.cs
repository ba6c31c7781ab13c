/*
 * Reads a hero set's id and required points from JSON.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
	public class HeroSet
	{
		public HeroSet(JSONNode data)
		{
			SetId = data["setId"].AsInt;
			// Parsed as an int, then stored widened to float.
			RequeredPoints = data["requeredPoints"].AsInt;
		}

		public int SetId { get; private set; }

		public float RequeredPoints { get; private set; }
	}
}
