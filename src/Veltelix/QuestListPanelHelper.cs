/*
 * Supplies the quest list's layout pieces and icon names: a top border, a one-unit separator for
 * recommended quests, an icon name for each category and a 3-unit gap between items.
 * AddRecommendedQuest and AddBottomBorder add nothing, so this layout gets no recommended quest
 * control and no bottom border.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Veltelix
{
    public class QuestListPanelHelper : IQuestListPanelHelper
    {
        const string _completedIconName = "quest_ok_icon";
        const string _recommendedIconName = "icon_47_recozadania";

        /// <summary>
        /// QuestCategory.Undefined maps to an empty icon name; categoryIconNames returns this
        /// instance's own dictionary, so edits made by callers persist.
        /// </summary>
        readonly Dictionary<QuestCategory, string> _categoryIconNames = new Dictionary<QuestCategory, string>()
        {
            {QuestCategory.Battle, "quest_atack_icon"},
            {QuestCategory.Construct, "quest_build_icon"},
            {QuestCategory.Craft, "icon_49_craft"},
            {QuestCategory.Other, "icon_50_obshie"},
            {QuestCategory.Production, "icon_62_virabotka"},
            {QuestCategory.Research, "quest_research_icon"},
            {QuestCategory.Train, "quest_train_icon"},
            {QuestCategory.Undefined, string.Empty}
        };

        public void AddTopBorder(DynamicControl layout)
        {
            layout.AddChild<TopBorderControl>(new TopBorderControl(true), -1);
        }

        public void AddRecommendedQuest(DynamicControl layout)
        {

        }

        public DynamicControl AddRecommendedSeparator(DynamicControl layout)
        {
            return layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(1), -1);
        }

        public void AddBottomBorder(DynamicControl layout)
        {
        }

        public string completedIconName
        {
            get { return _completedIconName; }
        }

        public Dictionary<QuestCategory, string> categoryIconNames
        {
            get { return _categoryIconNames; }
        }

        public int spaceBetweenItems
        {
            get { return 3; }
        }
    }
}
