/// <summary>
/// Builds a captioned panel with a background that holds content resolved from the IoC container,
/// framed by spacing from two virtual hooks that subclasses can override.
/// </summary>
public class VipAccountPanel : CaptionPanel
{
    private VipAccoutContent _vipAccoutContent;

    public VipAccountPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        this.Caption = Language.Vip_Dialog.Win_Name;
        var bg = this.AddChild<BackgroundControl>(new BackgroundControl());
        this.AddBeforeScrollSpacing(bg);
        _vipAccoutContent = IoCSetup.Resolve<VipAccoutContent>();
        bg.AddChild(_vipAccoutContent);
        this.AddAfterScrollSpacing(bg);
    }

    protected virtual void AddBeforeScrollSpacing(DynamicControl bg)
    {
        bg.AddChild(new SpacingControl(0, 14));
    }

    protected virtual void AddAfterScrollSpacing(DynamicControl bg)
    {
        // The default bottom gap is 11, against 14 above the content.
        bg.AddChild(new SpacingControl(0, 11));
    }
}
