/*
 * Exposes one reinforcement report's JSON as typed sender, receiver and direction, through the
 * base class's cached getters.
 */
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Reinforcements sent or received: "snd" sender, "rcv" receiver, "did" direction.
    /// </summary>
    public class ReinforceMailData : BaseData
    {
        public ReinforceMailData(JSONNode data) : base(data)
        {
        }

        public BattlePartyData Sender
        {
            get { return GetCached<BattlePartyData>("snd"); }
        }

        public BattlePartyData Receiver
        {
            get { return GetCached<BattlePartyData>("rcv"); }
        }

        public ReinforceDirection Direction
        {
            // A "did" of 0 reads as Show, which is the same value as ToRelocation. A 1 is Outgoing
            // and a 2 is ToDefender.
            get { return (ReinforceDirection)GetCachedInt("did"); }
        }
    }
}
