/*
 * Quest list panel that tracks completed quest items and resets their award button and arrow
 * whenever the list is rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Veltelix
{
    public class QuestListPanel : global::QuestListPanel
    {
        /// <summary>
        /// Previously recorded items get their award button hidden and their arrow enabled before a
        /// new empty list replaces the old one.
        /// </summary>
        protected override void CleanCompletedList()
        {
            if (CompletedQuestsList != null)
            {
                for (int i = 0; i < CompletedQuestsList.Count; i++)
                {
                    CompletedQuestsList[i].ShowAwardButton = false;
                    CompletedQuestsList[i].ArrowEnable = true;
                }
                CompletedQuestsList.Clear();
            }

            CompletedQuestsList = new List<QuestListItem>();
        }

        protected override void AddcompletedQuestToList(QuestListItem quest)
        {
            // Items are dropped while the list is null, that is, before CleanCompletedList has
            // created it.
            if (CompletedQuestsList != null)
            {
                CompletedQuestsList.Add(quest);
            }
        }
    }
}
