/*
 * Abstract shading dialog whose subclasses add a caption and an ActivateBoostContent. An optional
 * yesClicked action from the dialog data is forwarded to the content's YesClicked, and closing
 * through the caption acts as a No click and detaches it.
 */
using System;

abstract class ActivateBoostDialog : DynamicDialog
{
    private Action _yesClicked;

    protected ActivateBoostContent _content;

    protected ActivateBoostDialog(Point size = null)
        : base("EmptyDialogWithShading", size)
    {
    }

    protected abstract void AddCaption();

    protected abstract void AddContent();

    protected override void CreateControls()
    {
        base.CreateControls();
        _yesClicked = Data.Get<Action>("yesClicked");
        AddCaption();
        AddContent();
        // AddContent must have set _content by now when an action was supplied.
        if (_yesClicked != null)
        {
            _content.YesClicked += _yesClicked;
        }
    }

    protected void CaptionCloseClickedHandler()
    {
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
