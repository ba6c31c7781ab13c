/*
 * Quest panel layout pieces: a top border, a 12-unit bottom spacer and a description block, while
 * AddSpacing adds nothing.
 */
using UnityEngine;

namespace Veltelix
{
    public class QuestPanelHelper : IQuestPanelHelper
    {
        public void AddTopBorder(DynamicControl layout)
        {
            layout.AddChild<TopBorderControl>(new TopBorderControl(true), -1);
        }

        public void AddBottomBorder(DynamicControl layout)
        {
            layout.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12), -1);
        }

        public void AddDescription(DynamicControl layout)
        {
            layout.AddChild<QuestDescriptionBlock>(new QuestDescriptionBlock(), -1);
        }

        public void AddSpacing(DynamicControl layout)
        {

        }
    }
}
