/*
 * A horizontal layout preset to center anchoring and the "LayoutControl" template name.
 */
using EZData;

public class MailReportHorizontalLayout : HorizontalLayout
{
    public MailReportHorizontalLayout() : base(HorizontalAnchor.Center, "LayoutControl")
    {
        
    }
}
