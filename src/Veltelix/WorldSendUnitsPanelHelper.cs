/*
 * Layout pieces for the send-units panel, which places the hero block in the background rather
 * than in the scroll. AddBackground appends a top border and then a background and returns that
 * background. GetParentForHeroBlock returns the background as the hero block's parent,
 * AddHeroBlockToBackground adds the hero block, and AddHeroBlockToScroll does nothing. Hero, unit
 * and scroll separators use spacers of 26, 6 and 18 units.
 */
namespace Veltelix
{
    public class WorldSendUnitsPanelHelper : IWorldSendUnitsPanelHelper
    {
        public DynamicControl AddBackground(DynamicControl layout)
        {
            // The border is added to the layout ahead of the background, so it comes first.
            layout.AddChild<TopBorderControl>(new TopBorderControl(true), -1);
            var bg = layout.AddChild<BackgroundControl>(new BackgroundControl(), -1);

            return bg;
        }

        public void AddBottomBorder(DynamicControl layout)
        {
            
        }

        public void AddHeroSeparator(DynamicControl layout)
        {
            layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(26), -1);
        }

        public void AddUnitSeparator(DynamicControl layout)
        {
            layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(6), -1);
        }

        public void AddScrollTopBorder(DynamicControl layout)
        {
         
        }

        public DynamicControl GetParentForHeroBlock(Scroll scroll, DynamicControl bg)
        {
            // The scroll argument is ignored, so the hero block always goes into the background.
            return bg;
        }

        public void AddScrollSpacing(DynamicControl scroll)
        {
            scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(18), -1);
        }

        public void AddHeroBlockToBackground(WorldSendUnitsPanel worldSendUnitsPanel)
        {
            worldSendUnitsPanel.AddHeroBlock();
        }

        public void AddHeroBlockToScroll(WorldSendUnitsPanel worldSendUnitsPanel)
        {
            
        }

        public string FormatUnitsNumber(string num)
        {
            // Wraps the number in an NGUI color tag: "120" becomes "[c6c2c2]120[-]".
            return "[c6c2c2]" + num + "[-]";
        }
    }
}
