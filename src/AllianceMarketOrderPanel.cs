/// <summary>
/// Modal dialog wrapping AllianceMarketOrderBlock. The "subtype" in the panel data picks the
/// caption (1 gives Procurement, anything else gives PurchaseItem) and is passed to the block as
/// its substate. The block and the virtual 20 and 30 spacings sit inside a ModalBackground, and
/// each is registered as a compact control.
/// </summary>
public class AllianceMarketOrderPanel : CompactDialog
{
	public AllianceMarketOrderPanel()
		: base("EmptyDialogWithShading")
	{
	}

	protected DynamicControl bg;

	protected override void CreateControls()
	{
		base.CreateControls();

		AddCompactControl(AddChild<DialogCaptionControl>(new DialogCaptionControl(Data.Get<int>("subtype") == 1 ? Language.ClanStore_Dialog.Procurement : Language.ClanStore_Dialog.PurchaseItem)));

		bg = AddChild(new ModalBackground());

		AddTopSpacing();

		AddCompactControl(
			bg.AddChild<AllianceMarketOrderBlock>(IoCSetup.Resolve<AllianceMarketOrderBlock>(Data.Get<int>("subtype"))));

		AddBottomSpacing();
	}

	protected virtual void AddTopSpacing()
	{
		AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20)));
	}

	protected virtual void AddBottomSpacing()
	{
		AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(30)));
	}

}
