/// <summary>
/// Shows a topmost 570 by 510 shaded dialog holding one tutorial content control.
/// </summary>
public class TutorialDialog : DynamicDialog
{
    public TutorialDialog() : base("EmptyDialogWithShading", new Point(570, 510))
    {
        Topmost = true;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddChild<TutorialContent>();
    }
}
