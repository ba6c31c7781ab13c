/*
 * A variant of the boost dialog with its own offset, an attention caption whose close button calls
 * the base handler, and content in an alert background with a bottom spacer.
 */
namespace Veltelix
{
	class ActivateBoostDialog : global::ActivateBoostDialog
	{
		public ActivateBoostDialog() : base(new Point(566, 0))
		{
		}

		protected override void AddCaption()
		{
			var caption = new DialogCaptionControl(Language.Message.Attention);
			caption.CloseClicked += CaptionCloseClickedHandler;
			AddChild(caption);
		}

		protected override void AddContent()
		{
			var bg = AddChild(new AlertBackgroundControl(19));
			_content = bg.AddChild(new ActivateBoostContent());
			bg.AddChild(new VBottomBorderSpacingControl(12));
		}
	}
}
