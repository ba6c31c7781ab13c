/*
 * Sends alliance research commands through the inherited SendAndWait. Each request is an action
 * code plus short parameter keys. The constructor registers no listeners, so replies are handled
 * elsewhere.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Server
{
	public class AllianceResearchPlugin : BasePlugin
	{		
		public const string RESEARCH_LEARN   = "act.ras";
		public const string RESEARCH_SPEEDUP = "act.sep";
		public const string RESEARCH_CANCEL  = "act.eac";
		
		public AllianceResearchPlugin(ServerController server) 
		{ }

        public void Learn(AllianceResearchType researchType, ObtainType obtains)
        {
	        // Both enums are cast to int, so the server receives their numeric values rather than
	        // their names.
	        SendAndWait(RequestBuilder.Build(RESEARCH_LEARN)
	            .AddParam("rid", (int) researchType)
	            .AddParam("oid", (int) obtains));
        }
        
        public void SpeedUp(string queueKey, int item, bool loyalty, int count)
        {
	        SendAndWait(RequestBuilder.Build(RESEARCH_SPEEDUP)
				.AddParam("ekk", queueKey)
				.AddParam("iid", item)
				.AddParam("p", loyalty ? 1 : 0)
				.AddParam("c", count));
        }

        public void Cancel(string queueKey)
        {
	        SendAndWait(RequestBuilder.Build(RESEARCH_CANCEL).AddParam("ekk", queueKey));
        }
	}
}
