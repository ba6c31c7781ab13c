/*
 * Shaded dialog whose caption text is the "caption" panel value, shown above a
 * LanguageApplyContent resolved through IoC.
 */
using Data;

public class LanguageApplyDialog : DynamicDialog
{
	public LanguageApplyDialog() : base("EmptyDialogWithShading")
	{
	}
	protected override void CreateControls()
	{
		base.CreateControls();
		DialogCaptionControl dialogCaptionControl = new DialogCaptionControl(base.Data.Get<string>("caption"), "DialogCaption", 0);
		base.AddChild<DialogCaptionControl>(dialogCaptionControl);
		LanguageApplyContent languageApplyContent = IoCSetup.Resolve<LanguageApplyContent>(new object[0]);
		base.AddChild<LanguageApplyContent>(languageApplyContent);
	}
}
