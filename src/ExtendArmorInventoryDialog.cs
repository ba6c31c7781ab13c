/// <summary>
/// Attention dialog for extending the armor inventory whose height follows its content.
/// PreferableSize keeps the base width and, once the ExtendArmourInventoryBlock exists, sets the
/// height to 79 plus the block's ContentHeight.
/// </summary>
public class ExtendArmorInventoryDialog : DynamicDialog
{
	public ExtendArmorInventoryDialog() : base("EmptyDialogWithShading", new Point(570, 480, 0))
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		base.IsFlexibleHeight = true;
		DialogCaptionControl dialogCaptionControl = new DialogCaptionControl(Language.Message.Attention, null, 0);
		base.AddChild<DialogCaptionControl>(dialogCaptionControl, -1);
		AlertBackgroundControl alertBackgroundControl = base.AddChild<AlertBackgroundControl>(new AlertBackgroundControl(), -1);
		alertBackgroundControl.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(30), -1);
		this._block = alertBackgroundControl.AddChild<ExtendArmourInventoryBlock>(IoCSetup.Resolve<ExtendArmourInventoryBlock>(new object[0]), -1);
	}

	public override Point PreferableSize
	{
		get
		{
			Point preferableSize = base.PreferableSize;
			// Before CreateControls has made the block, the 480 height from the constructor is
			// returned.
			if (this._block == null)
			{
				return preferableSize;
			}
			// 79 equals DialogCaptionControl's preferable height; ContentHeight 300 gives 379.
			preferableSize.Y = 79 + this._block.ContentHeight;
			return preferableSize;
		}
	}

	private ExtendArmourInventoryBlock _block;
}
