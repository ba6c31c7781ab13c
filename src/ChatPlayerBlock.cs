/// <summary>
/// Fixed-size 568 by 488 container that resolves ChatPlayerInformationBlock through IoC with the
/// panel data and adds it below a 3-unit spacer.
/// </summary>
public class ChatPlayerBlock : FixedSizeDynamicContent
{
    private ChatPlayerInformationBlock _informaionBlock;
    private PanelData _data;

    public ChatPlayerBlock(PanelData data) : base("EmptyControlWithBackgroundAndBorder", new Point(568, 488))
    {
        _data = data;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _informaionBlock = IoCSetup.Resolve<ChatPlayerInformationBlock>( _data);
        AddChild(new VBorderSpacingControl(3));
        AddChild(_informaionBlock);
    }
}
