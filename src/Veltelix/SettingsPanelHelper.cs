/*
 * Settings layout pieces: a top border, spacing built as SpacingControl(0, 8), and no bottom
 * border.
 */
namespace Veltelix
{
    public class SettingsPanelHelper : ISettingsPanelHelper
    {
        public void AddTopBorder(DynamicControl layout)
        {
            layout.AddChild<TopBorderControl>(new TopBorderControl(true), -1);
        }

        public void AddSpacing(DynamicControl layout)
        {
            layout.AddChild<SpacingControl>(new SpacingControl(0, 8), -1);
        }

        public void AddBottomBorder(DynamicControl layout)
        {

        }
    }
}
