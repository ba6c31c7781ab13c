/*
 * Assembles the cancel-march dialog. A caption sits above an alert background that stacks the
 * status block, the cancel-by-item block and the return block, with spacers between them. All
 * three blocks are IoC-resolved with the same march, and each one sets its own visibility from the
 * march direction.
 */
using Data;

public class MarchCancelDialog : CompactDialog
{
	public MarchCancelDialog() : base(null)
	{
	}

	protected override void CreateControls()
	{
        base.CreateControls();
        AddCompactControl(this.AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.CommandCenter_Dialog.Connected_Win_Name_CancelMarch, null)));

        var layout = this.AddChild<AlertBackgroundControl>(new AlertBackgroundControl());

        // Read from the dialog's data under "march"; the same object is handed to all three
        // blocks.
        var march = this.Data.Get<MarchData>("march");

		AddCompactControl(layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(14)));
		AddCompactControl(layout.AddChild<MarchCancelStatusBlock>(IoCSetup.Resolve<MarchCancelStatusBlock>(march)));
		AddCompactControl(layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(4)));
		AddCompactControl(layout.AddChild<MarchCancelCancelBlock>(IoCSetup.Resolve<MarchCancelCancelBlock>(march)));
        AddCompactControl(layout.AddChild<MarchCancelReturnBlock>(IoCSetup.Resolve<MarchCancelReturnBlock>(march)));
		AddBottomSpacing(layout);
	}

	/// <summary>
	/// Virtual, so a subclass can change or drop the 14-unit bottom spacer.
	/// </summary>
	protected virtual void AddBottomSpacing(DynamicControl layout)
	{
		AddCompactControl(
			layout.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(14)));
	}
}
