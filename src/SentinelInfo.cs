
/// <summary>
/// Fills the building's scroll area with a 5-unit top spacer, one SentinelInfoBlock and a 7-unit
/// bottom spacer, after the base content; subclasses can override either spacer.
/// </summary>
public class SentinelInfo : CommonBuildingContent
{
    #region Callbacks

    protected override void FillPanel()
    {
        base.FillPanel();

        AddTopScrollSpacing();

        var sentinelInfoBlock = new SentinelInfoBlock();
        ScrollAddChild(sentinelInfoBlock);

        AddBottomScrollSpacing();
    }

    protected virtual void AddTopScrollSpacing()
    {
        ScrollAddChild(new VBorderSpacingControl(5));
    }
    protected virtual void AddBottomScrollSpacing()
    {
        ScrollAddChild(new VBorderSpacingControl(7));
    }

    #endregion
}
