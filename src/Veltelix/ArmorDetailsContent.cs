/*
 * Customizes the armor details panel with a fixed background prefab and a top border. The jewel
 * block goes into the scroll area.
 */
using NguiWidget = NGUI.Meshing.NguiWidget;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
    public class ArmorDetailsContent : global::ArmorDetailsContent
    {
        public ArmorDetailsContent() : base("EmptyControlWithBackgroundAndTopBorder")
        {
        }

        protected override void AddTopControls()
        {
            AddChild<TopBorderControl>(new TopBorderControl(true));
        }

        protected override void AddJewelBlock()
        {
            // The jewel block is added to _scroll rather than to the panel itself, so it sits
            // inside the scrolled content.
            _scroll.AddChild<ArmorJewelBlock>(new ArmorJewelBlock());
        }

    }
}
