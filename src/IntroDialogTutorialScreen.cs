/*
 * Stores a dialog's text, caption and continue action the same way DialogTutorialScreen does. Its
 * Show differs in two ways: it turns the next button off outright and starts no timer to bring it
 * back.
 */
using System;

public class IntroDialogTutorialScreen : ITutorialScreen
{
    /// <summary>
    /// Show copies this action to the panel as it is, so Update must run before Show for the
    /// continue action to take effect.
    /// </summary>
    private Action _dialogContinueAction;
    private string _description;
    private string _btnCaption;

    public IntroDialogTutorialScreen()
    {
        _dialogContinueAction = null;
        _description = string.Empty;
        _btnCaption = string.Empty;
    }

    public void UpdateCaptions(string description, string btnCaption)
    {
        _description = description;
        _btnCaption = btnCaption;
    }

    public void UpdateContinueAction(Action action)
    {
        _dialogContinueAction = action;
    }

    public void Update(string description, string btnCaption, Action action)
    {
        UpdateCaptions(description, btnCaption);
        UpdateContinueAction(action);
    }

    public void Show()
    {
        Ngui.gui.InputBlockerPanel.IsActive = true;
        Ngui.gui.InputBlockerPanel.SpotVisible = false;
        Ngui.gui.InputBlockerPanel.ArrowVisible = false;
        Ngui.gui.InputBlockerPanel.RectEffectVisible = false;
        Ngui.gui.InputBlockerPanel.BlockerVisible = false;
        Ngui.gui.InputBlockerPanel.RoundEffectVisible = false;
        Ngui.gui.InputBlockerPanel.DialogShadingVisible = true;
        // Nothing in this class turns the next button back on, so this dialog shows without it.
        Ngui.gui.InputBlockerPanel.NextButtonGameObject.SetActive(false);
        Ngui.gui.InputBlockerPanel.DialogContinueAction = _dialogContinueAction;
        Ngui.gui.InputBlockerPanel.AnimateText(_description);
        Ngui.gui.InputBlockerPanel.ContinueCaption = _btnCaption;
        Ngui.gui.InputBlockerPanel.TutorialDialogVisible = true;
    }
}
