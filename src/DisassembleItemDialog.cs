/// <summary>
/// Confirmation dialog for disassembling an item: an attention caption over a
/// JewelryGetStonesBackground holding a DisassembleitemControl built from the Data entries
/// "armorData", "mainText" and "isEquiped".
/// </summary>
public class DisassembleItemDialog : DynamicDialog
{
	public DisassembleItemDialog() : base("EmptyDialogWithShading", new Point(590, 522, 0))
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DialogCaptionControl dialogCaptionControl = new DialogCaptionControl(Language.Message.Attention, null, 0);
		base.AddChild<DialogCaptionControl>(dialogCaptionControl, -1);
		JewelryGetStonesBackground child = IoCSetup.Resolve<JewelryGetStonesBackground>(new object[0]);
		base.AddChild<DynamicControl>(this._back = child, -1);
		this._back.AddChild<DisassembleitemControl>(new DisassembleitemControl(this.Data.Get<Data.ArmorData>("armorData"), this.Data.Get<string>("mainText"), this.Data.Get<bool>("isEquiped")), -1);
	}

	private DynamicControl _back;
}
