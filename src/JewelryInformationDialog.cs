/// <summary>
/// Shaded dialog with a stone-info caption above a JewelryInformationContent resolved through IoC;
/// the nested state enum tells that content which button row and base height to use.
/// </summary>
public class JewelryInformationDialog : DynamicDialog
{
	public JewelryInformationDialog() : base("EmptyDialogWithShading")
	{
	}
	protected override void CreateControls()
	{
		base.CreateControls();
		DialogCaptionControl dialogCaptionControl = new DialogCaptionControl(Language.Jewellery_Dialog.StoneInfoCaption, "DialogCaption", 0);
		base.AddChild<DialogCaptionControl>(dialogCaptionControl);
		JewelryInformationContent jewelryInformationContent = IoCSetup.Resolve<JewelryInformationContent>(new object[0]);
		base.AddChild<JewelryInformationContent>(jewelryInformationContent);
	}
	public enum JewelryInformationState
	{
		Information,
		Combination,
		Insert,
		Extract,
		InsertError
	}
}
