/*
 * Customizes the storehouse panel with an offset background prefab and a top border, and adds no
 * horizontal spacing to the layout.
 */
using NguiWidget = NGUI.Meshing.NguiWidget;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

namespace Veltelix
{
    public class StorehouseContent : global::StorehouseContent
    {
        public StorehouseContent() : base("EmptyControlWithBackgroundWithOffset133")
        {
        }

        protected override void AddTopControls()
        {
            AddChild<TopBorderControl>(new TopBorderControl(true));
        }

        protected override void AddHorizontalSpacing(FlexibleHorizontalLayout layout)
        {

        }
    }
}
