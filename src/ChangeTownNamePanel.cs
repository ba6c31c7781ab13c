/*
 * Compact dialog that stacks a caption and, inside an alert background, a ChangeTownNameBlock
 * resolved from the IoC container, registering both as compact controls.
 */
using UnityEngine;

internal class ChangeTownNamePanel : CompactDialog
{
	public ChangeTownNamePanel() : base( null )
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		AddCompactControl(AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.Stronghold_Dialog.Connected_Win_Name_ChangeCityName)));

		AlertBackgroundControl border = AddChild<AlertBackgroundControl>(new AlertBackgroundControl());

		AddCompactControl(border.AddChild(IoCSetup.Resolve<ChangeTownNameBlock>()));
	}
}
