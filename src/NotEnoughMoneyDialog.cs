/*
 * Builds an attention dialog whose caption has no close button, with alert content placed between
 * overridable top and bottom spacing inside an alert background. When the bound data holds a
 * "parentControl", the dialog subscribes to its Cleaned event in CreateControls and goes back when
 * that parent is cleaned. Clean removes the subscription.
 */
using UnityEngine;
using EZDataBinding;

public class NotEnoughMoneyDialog : DynamicDialog
{
    /// <summary>
    /// Assigned in CreateControls before either spacing hook runs, because both hooks add their
    /// children to it.
    /// </summary>
    protected DynamicControl BgControl;

    public NotEnoughMoneyDialog() : base("EmptyDialogWithShading", new Point(566, 612))
    {
    }

    /// <summary>
    /// Same layout with a height chosen by the caller; the width stays 566.
    /// </summary>
    public NotEnoughMoneyDialog(int height) : base("EmptyDialogWithShading", new Point(566, height))
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        DialogCaptionControl caption = new DialogCaptionControl();
        caption.Text = Language.Message.Attention;
        caption.CloseButtonVisible = false;
        AddChild(caption);

        BgControl = AddChild<AlertBackgroundControl>(new AlertBackgroundControl());
        // Top spacing goes in before the content and bottom spacing after it, so the order of
        // children sets the layout.
        AddTopSpacing();
        
        BgControl.AddChild(new AlertContentElements("NotEnoughMoneyContentElements", false));

        AddBottomSpacing();

        DynamicControl parentControl = Data.Get<DynamicControl>("parentControl");
        if (parentControl != null)
        {
            parentControl.Cleaned += ParentControlCleanedHandler;
        }
    }

    public override void Clean()
    {
        base.Clean();

        // A dialog closed through its content no longer follows the parent control.
        DynamicControl parentControl = Data.Get<DynamicControl>("parentControl");
        if (parentControl != null)
        {
            parentControl.Cleaned -= ParentControlCleanedHandler;
        }
    }

    private void ParentControlCleanedHandler()
    {
        PanelManager.Back();
    }

    protected virtual void AddTopSpacing()
    {
        BgControl.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11));
    }

    protected virtual void AddBottomSpacing()
    {
        BgControl.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));
    }
}
