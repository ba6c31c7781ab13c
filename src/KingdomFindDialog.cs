/// <summary>
/// Compact shaded dialog with a kingdom-search caption and a modal background holding a
/// KingdomFindControl resolved through IoC; the caption and search control are registered as
/// compact controls, the background itself is not.
/// </summary>
public class KingdomFindDialog : CompactDialog
{
	public KingdomFindDialog() : base("EmptyDialogWithShading")
	{
	}
	protected override void CreateControls()
	{
		base.CreateControls();
		DialogCaptionControl dialogCaptionControl = new DialogCaptionControl(Language.Kingdom_Dialog.Connected_Win_Name_KingdomSearch, (string)null, 0);
		base.AddCompactControl(base.AddChild<DialogCaptionControl>(dialogCaptionControl));
		ModalBackground modalBackground = base.AddChild<ModalBackground>(new ModalBackground());
		KingdomFindControl kingdomFindControl = IoCSetup.Resolve<KingdomFindControl>(new object[0]);
		base.AddCompactControl(modalBackground.AddChild<KingdomFindControl>(kingdomFindControl));
	}
}
