/*
 * Builds alliance city building requests (build, speed up, cancel) under fixed action names and
 * passes each to SendAndWait.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Server
{
	public class AllianceCityBuildingPlugin : BasePlugin
	{
		public const string BUILDING_BUILD = "act.abb";
		public const string BUILDING_SPEEDUP = "act.abp";
		public const string BUILDING_CANCEL = "act.cab";

		/// <summary>
		/// The server argument is neither stored nor used.
		/// </summary>
		public AllianceCityBuildingPlugin(ServerController server)
		{
		}

		public void Build(int id, int placementId, ObtainType obtains)
		{
			// The obtain type is sent as its integer enum value under "oid".
			SendAndWait(RequestBuilder.Build(BUILDING_BUILD).AddParam("bid", id).AddParam("pid", placementId).AddParam("oid", (int)obtains));
		}

		public void SpeedUp(string queueKey, int item, bool loyalty, int count)
		{
			// The loyalty flag is sent as 1 or 0.
			SendAndWait(RequestBuilder.Build(BUILDING_SPEEDUP).AddParam("ckk", queueKey).AddParam("iid", item).AddParam("p", loyalty ? 1 : 0).AddParam("c", count));
		}

		public void Cancel(string queueKey)
		{
			// Uses the same "ckk" queue key as SpeedUp.
			SendAndWait(RequestBuilder.Build(BUILDING_CANCEL).AddParam("ckk", queueKey));
		}
	}
}
