/*
 * Holds the text, button caption and continue action of a tutorial dialog and, on Show, turns the
 * shared InputBlockerPanel into a shaded dialog with every highlight effect hidden. Update, or
 * UpdateCaptions together with UpdateContinueAction, must run before Show, because Show only
 * copies the stored values. A delayed FinalizeDialog then sets the next button's widget to full
 * opacity.
 */
using System;
using UnityEngine;

public class DialogTutorialScreen : ITutorialScreen
{
    /// <summary>
    /// Null and empty until updated, so a Show before Update gives an empty text and no continue
    /// action.
    /// </summary>
    private Action _dialogContinueAction;
    private string _description;
    private string _btnCaption;

    public DialogTutorialScreen()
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
        Ngui.gui.InputBlockerPanel.DialogContinueAction = _dialogContinueAction;
        Ngui.gui.InputBlockerPanel.AnimateText(_description);
        Ngui.gui.InputBlockerPanel.ContinueCaption = _btnCaption;
        Ngui.gui.InputBlockerPanel.TutorialDialogVisible = true;
        
        // Any pending finalize under the same key is cancelled first, so repeated Show calls leave
        // a single timer, started by the latest call.
        Helper.StopWait("DialogTutorialScreen.FinalizeDialog");
        Helper.Wait(1.2f, FinalizeDialog, "DialogTutorialScreen.FinalizeDialog");
    }

    private void FinalizeDialog()
    {
        // Nothing is changed if the dialog was hidden or the next button is gone before the delay
        // ends.
        if(Ngui.gui.InputBlockerPanel.TutorialDialogVisible && Ngui.gui.InputBlockerPanel.NextButtonGameObject != null)
        {
            UIWidget widget = Ngui.gui.InputBlockerPanel.NextButtonGameObject.GetComponent<UIWidget>();
            if (widget != null)
                widget.alpha = 1.0f;
        }
    }
}
