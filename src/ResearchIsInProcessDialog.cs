/// <summary>
/// Shows an attention dialog whose caption has a visible close button that goes back through the
/// panel manager, followed by a research-in-progress content control resolved from the IoC
/// container and kept in a field. It sets DontCleanPanel while building its controls.
/// </summary>
public class ResearchIsInProcessDialog : DynamicDialog
{
    ResearchIsInProgressWithSecondResearcher _content;

    #region Constructors and Destructors

    public ResearchIsInProcessDialog() : base("EmptyDialogWithShading")
    {
    }

    
    protected override void CreateControls()
    {
        base.CreateControls();
        DialogCaptionControl caption = new DialogCaptionControl();
        caption.Text = Language.Message.Attention;
        caption.CloseButtonVisible = true;
        caption.CloseClicked += CaptionCloseClickedHandler;

        AddChild(caption);
        DontCleanPanel = true;

        _content = IoCSetup.Resolve<ResearchIsInProgressWithSecondResearcher>();
        AddChild(_content);
    }

    private void CaptionCloseClickedHandler()
    {
        PanelManager.Back();
    }
    #endregion
}
