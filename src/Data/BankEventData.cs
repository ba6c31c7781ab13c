/*
 * Turns a socket event's "bnk" array into ProposalData objects, passing each one the event's
 * receive time; a missing array leaves Proposals empty.
 */
#region

using System.Collections.Generic;
using Server;

#endregion

namespace Data
{
    public class BankEventData
    {
        #region Properties

        public readonly List<ProposalData> Proposals = new List<ProposalData>();

        #endregion

        #region ctor

        public BankEventData(SocketEventData data)
        {
            var proposals = data.GetArray("bnk");
            if (proposals == null) return;

            for (var i = 0; i < proposals.Count; i++)
            {
                Proposals.Add(new ProposalData(proposals[i], data.ReceiveTime));
            }
        }

        #endregion
    }
}
