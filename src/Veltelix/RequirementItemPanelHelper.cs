/*
 * Adds a top border to the requirement item background passed in.
 */
using UnityEngine;

namespace Veltelix
{
    public class RequirementItemPanelHelper : IRequirementItemPanelHelper
    {
        public void AddTopBorder(DynamicControl bg)
        {
            bg.AddChild<TopBorderControl>(new TopBorderControl(true), -1);
        }
    }
}
