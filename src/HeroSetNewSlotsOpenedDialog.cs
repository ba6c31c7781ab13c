/// <summary>
/// Shows the new-slots content inside a shaded empty dialog. CreateControls passes the
/// "isAnimation" flag from Data to the resolved content, then writes false back so later reads of
/// that Data get false. Clean forwards to the content.
/// </summary>
public class HeroSetNewSlotsOpenedDialog : DynamicDialog
{
    private HeroSetNewSlotsOpenedDialogContent _content;

    public HeroSetNewSlotsOpenedDialog()
        : base(prefabName:"EmptyDialogWithShading")
    {        
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        bool isAnimation = Data.Get<bool>("isAnimation");
        _content = this.AddChild(IoCSetup.Resolve<HeroSetNewSlotsOpenedDialogContent>(isAnimation));
        Data.Set("isAnimation", false);
    }

    public override void Clean()
    {
        base.Clean();
        _content.Clean();
    }
}
