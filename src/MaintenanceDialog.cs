/*
 * Shows maintenance in a topmost shaded dialog. A caption without a close button sits over an
 * alert background, which holds the IoC-resolved maintenance content between two spacers. Each
 * part is registered with AddCompactControl after being added as a child.
 */
using UnityEngine;

public class MaintenanceDialog : CompactDialog
{
	public MaintenanceDialog() : base("EmptyDialogWithShading")
	{
		this.Topmost = true;
	}

	protected override void CreateControls()
	{
        base.CreateControls();

		var caption = new DialogCaptionControl(LanguageDefaults.Maintenance.Caption, null);
        this.AddCompactControl(this.AddChild(caption));
        caption.CloseButtonVisible = false;

        var layout = this.AddChild(new AlertBackgroundControl(19));

		AddCompactControl(
			layout.AddChild(
                IoCSetup.Resolve<MaintenanceContent>()));

		AddCompactControl(
			layout.AddChild(
                new VBorderSpacingControl(13)));
		AddCompactControl(
			layout.AddChild(
				new VBottomBorderSpacingControl(12)));
	}
}
