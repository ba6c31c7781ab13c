/// <summary>
/// Dialog of fixed size, 559 by 490 by default, with a closable caption whose text is the "caption"
/// entry of the dialog data. Below it goes the content from AddContent, which subclasses can
/// replace along with the size.
/// </summary>
public class CityRelocationConditionsDialog : DynamicDialog
{
    public CityRelocationConditionsDialog()
        : this(559, 490)
    {}

    protected CityRelocationConditionsDialog(int w, int h)
        : base("EmptyDialogWithShading", new Point(w, h))
    {}

    // Controls
    protected override void CreateControls()
    {
        base.CreateControls();

        DialogCaptionControl caption = new DialogCaptionControl();
        caption.Text = Data.Get<string>("caption");
        caption.CloseButtonVisible = true;
        AddChild(caption);

        AddContent();
    }

    protected virtual void AddContent()
    {
        AddChild(IoCSetup.Resolve<CityRelocationContent>());
    }
}
