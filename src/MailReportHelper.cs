/*
 * Supplies the default layout steps for a mail report as virtual hooks that callers run against a
 * Scroll or a DynamicControl; a subclass can override a single hook to change one step. The
 * defaults add fixed spacings of 16 and 6, five units per line, a resolved report image and a
 * reinforcement block, and leave the top control, panel border and pre-details hooks empty.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class MailReportHelper
{
    #region Properties

    public virtual bool IsImageOnPageTop { get { return false; } }

    #endregion

    public virtual void AddReportMailImage(Scroll scroll)
    {
       scroll.AddChild(IoCSetup.Resolve<ReportMailImage>());
    }

    public virtual int GetUnitCountInLine()
    {
        return 5;
    }

    public virtual void AddSpacingBeforeDetails(Scroll scroll)
    {
        scroll.AddChild(new VBorderSpacingControl(16));
    }

    public virtual void AddCommonBlockSpacing(Scroll scroll)
    {
        scroll.AddChild(new VBorderSpacingControl(6));
    }

    public virtual void AddTopControl(Scroll scroll)
    {
        
    }

    /// <summary>
    /// Caravan locations get the spacer from CreateEmptyBlock (368 wide, zero high) in place of the
    /// alliance info block.
    /// </summary>
    public virtual void AddAllianceInfoBlock(bool isAttackerMine, DynamicControl h, LocationType locationType)
    {
        if (locationType != LocationType.Caravan)
        {
            h.AddChild(new UserAllianceInfoBlock(isAttackerMine));
        }
        else
        {
            h.AddChild(CreateEmptyBlock());
        }
    }

    public virtual void AddReinforcementBlock(Scroll scroll)
    {
        scroll.AddChild(IoCSetup.Resolve<ReportMailUserUnits>(true, 5, true));
    }

    public virtual DynamicControl CreateEmptyBlock()
    {
        return new SpacingControl(368, 0);
    }

    public virtual void AddTopPanelBorder (Scroll scroll)
    {
    }

    public virtual void AddBeforeDetailsSpacing(DynamicControl layout)
    {
    }
}
