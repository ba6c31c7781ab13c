/*
 * Wraps WorldItemInfoControl in a shaded dialog: a caption with the information title, then a
 * modal background. The background holds a 22-unit spacer, the info control resolved through
 * IoCSetup, and another 22-unit spacer. Each piece is registered with AddCompactControl, and the
 * spacing methods are virtual so subclasses can change the gaps.
 */
using UnityEngine;

public class WorldItemInfoDialog : CompactDialog {
    public WorldItemInfoDialog()
        : base("EmptyDialogWithShading") {
    }

    protected override void CreateControls() {
        base.CreateControls();
        AddCompactControl(
            AddChild(
                new DialogCaptionControl(
                    Language.Common.Information)));

        var bg = AddChild(new ModalBackground());

        AddTopSpacing(bg);
        AddCompactControl(
            bg.AddChild(
                IoCSetup.Resolve<WorldItemInfoControl>()));

        AddBottomSpacing(bg);
    }

    protected virtual void AddBottomSpacing(DynamicControl bg) {
        AddCompactControl(
            bg.AddChild(
                new VBorderSpacingControl(
                    22)));
    }

    protected virtual void AddTopSpacing(DynamicControl bg) {
        AddCompactControl(
            bg.AddChild(
                new VBorderSpacingControl(
                    22)));
    }
}
