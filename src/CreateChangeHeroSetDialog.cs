/*
 * Builds the shaded dialog for naming a hero set, picking a rename or new-set caption from the
 * "edit" flag and placing the content control inside a modal background between two spacers.
 */
using EZData;
using UnityEngine;

public class CreateChangeHeroSetDialog : CompactDialog
{
	protected DynamicControl Bg;

	public CreateChangeHeroSetDialog() : base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var edit = Data.Get<bool>("edit");

		AddCompactControl(AddChild<DialogCaptionControl>(
			new DialogCaptionControl(edit
				? Language.SetHero.ChangeNameOfSetCaption
				: Language.SetHero.NewSetHeroCaption)));

		Bg = AddChild<ModalBackground>(new ModalBackground());
		AddSpacing();
		AddCompactControl(Bg.AddChild<CreateChangeHeroSetDialogContent>(new CreateChangeHeroSetDialogContent()));
		AddSpacing();
	}

	/// <summary>
	/// Adds to Bg, so it must only be called after CreateControls has assigned Bg.
	/// </summary>
	protected virtual void AddSpacing()
	{
		AddCompactControl(Bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20)));
	}
}
