/// <summary>
/// Builds a captioned panel: a background control is added, then overridable hooks place spacing
/// before and after content resolved from the IoC container. When going back, if the previous panel
/// is a VipAccountNewLevelDialog, its "isAnimation" flag in panel data is cleared first.
/// </summary>
public class VipAccountInfoPanel : CaptionPanel
{
    private VipAccoutInfoContent _vipAccoutInfoContent;

    public VipAccountInfoPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        this.Caption = Language.Vip_Bonuses_Screen.Win_Name;
        var bg = AddBackground();
        this.AddControlsBeforeMainContent(bg);
        _vipAccoutInfoContent = IoCSetup.Resolve<VipAccoutInfoContent>();
        bg.AddChild(_vipAccoutInfoContent);
        this.AddControlsAfterMainContent(bg);
    }

    protected virtual void AddControlsBeforeMainContent(DynamicControl bg)
    {
        bg.AddChild(new SpacingControl(0, 14));
    }

    protected virtual void AddControlsAfterMainContent(DynamicControl bg)
    {
        bg.AddChild(new SpacingControl(0, 14));
    }

    protected virtual DynamicControl AddBackground()
    {
        return this.AddChild<BackgroundControl>(new BackgroundControl());
    }

    public override bool Back()
    {
        var prevPanel = PanelManager.Instance.GetPrevPanel();
        if (prevPanel is VipAccountNewLevelDialog)
        {
            // VipAccountNewLevelDialog reads this flag in CreateControls and passes it to the
            // content it resolves.
            prevPanel.Data.Set("isAnimation", false);
        }
        return base.Back();

    }
}
