/*
 * Compact dialog that shows only a caption with fixed text above an empty background, passing null
 * to the CompactDialog constructor.
 */
namespace Social
{
    public class ErrorDialog : CompactDialog
    {
        public ErrorDialog() : base(null)
        {
        }

        protected override void CreateControls()
        {
            base.CreateControls();

            var caption = new DialogCaptionControl();
            caption.Text = "@Найден игровой аккаунт!@";
            AddCompactControl(AddChild<DialogCaptionControl>(caption));

            var bg = AddChild<BackgroundControl>();
        }
    }
}
