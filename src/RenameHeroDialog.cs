/// <summary>
/// Shows a 570 by 510 shaded dialog holding a rename caption and a rename content control resolved
/// from the IoC container.
/// </summary>
public class RenameHeroDialog : DynamicDialog
{
    public RenameHeroDialog()
        : base("EmptyDialogWithShading", new Point(570, 510))
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var caption = new DialogCaptionControl(Language.PalaceWarrior_Dialog.Connected_Win_Name_ChangeName);
        AddChild(caption);

        AddChild(IoCSetup.Resolve<RenameHeroContent>());
    }
}
