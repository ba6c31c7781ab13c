
/*
 * Service selection panel for restoring progress: every item shows the same Restore button with no
 * description, and a click asks SocialManager to restore from that item's service.
 */
namespace Social
{
    public class RestorePanel : BaseSocialsPanel
    {
        protected override void CreateControls()
        {
            base.CreateControls();

            Caption = Language.GameAccountConnection_Dialog.RestoreCaption;
            _selector.Text = Language.GameAccountConnection_Dialog.RestoreCaption_RestoreGameProgress;
            _description.Text = Language.GameAccountConnection_Dialog.RestoreCaption_Text;

            var items = _selector.GetChilds<SocialItem>(true);
            foreach (var item in items)
            {
                // Items are set once here and are never refreshed from link state, unlike in
                // LinkPanel. Hiding the description also moves the button up, through
                // SocialItem.DescriptionVisible.
                item.Active = false;
                item.ButtonText = Language.Common.Restore;
                item.DescriptionVisible = false;
            }
        }

        protected override void SocialClicked(SocialItem item)
        {
            base.SocialClicked(item);

            SoundManager.Instance.PlaySoundByName("click_base");
            CoreBase.Game.SocialManager.Restore(item.Social, SocialRestoreHandler);
        }

        private void SocialRestoreHandler(bool result)
        {
        }
    }
}
