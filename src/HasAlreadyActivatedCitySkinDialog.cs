/*
 * Attention dialog that reads an item and an optional yes callback from the dialog data and shows
 * a resolved content control between spacers. The callback is attached to the content's
 * YesClicked. Closing through the caption calls the content's NoClick and detaches both the
 * callback and the close handler.
 */
using System;

public class HasAlreadyActivatedCitySkinDialog : CompactDialog
{
    private Action _yesClicked;
    private HasAlreadyActivatedCitySkinControl _content;
    private DialogCaptionControl _caption;

    public HasAlreadyActivatedCitySkinDialog()
        : base("EmptyDialogWithShading")
    {}


    // Controls
    protected override void CreateControls()
    {
        base.CreateControls();

        var item = Data.Get<DictionaryInfo.Item>("item");
        _yesClicked = Data.Get<Action>("yesClicked");

        _caption = new DialogCaptionControl(Language.Message.Attention);
        AddCompactControl(this.AddChild<DialogCaptionControl>(_caption));

        ModalBackground bg = this.AddChild<ModalBackground>(new ModalBackground());
        AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(3)));

        _content = IoCSetup.Resolve<HasAlreadyActivatedCitySkinControl>();
        bg.AddChild(_content);
        // The content is registered as compact separately from the call that adds it to the
        // background.
        AddCompactControl(_content);

        AddCompactControl(bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(15)));

        _caption.CloseClicked += CaptionCloseClickedHandler;

        // The yes callback is optional. Without it, YesClicked gets no handler from this dialog.
        if (_yesClicked != null)
        {
            _content.YesClicked += _yesClicked;
        }
    }

    private void CaptionCloseClickedHandler()
    {
        // Unsubscribes first, so a repeated close does not run NoClick again.
        _caption.CloseClicked -= CaptionCloseClickedHandler;
        if (_content != null)
        {
            _content.NoClick();
        }

        if (_content != null && _yesClicked != null)
        {
            _content.YesClicked -= _yesClicked;
        }
    }
}
