/*
 * Collects quest ids from a socket event, using the "qsd" array when isClosedQuests is true and
 * "qsc" otherwise. QuestIds stays empty when that array is missing.
 */
using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
	public class QuestEventData
	{
		#region Properties

	    public readonly List<int> QuestIds = new List<int>();

	    #endregion

		#region Constructor

	    public QuestEventData(SocketEventData data, bool isClosedQuests = false)
		{
		    JSONArray quests = data.GetArray(isClosedQuests ? "qsd" : "qsc");
		    if (quests == null)
		    {
		        return;
		    }

		    foreach (JSONNode quest in quests)
		    {
		        int qid = quest["qid"].AsInt;
		        QuestIds.Add(qid);
		    }
		}

	    #endregion
	}
}
