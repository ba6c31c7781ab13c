/*
 * Panel for binding the current game account to an external service or removing that binding. Each
 * SocialItem mirrors its service's IsLinked state. A click asks SocialManager to link or unlink,
 * and each StateChanged event from SocialManager refreshes every item and updates the panel. The
 * StateChanged subscription taken in CreateControls is released in Clean.
 */
using UnityEngine;

namespace Social
{
    public class LinkPanel : BaseSocialsPanel
    {
        protected override void CreateControls()
        {
            base.CreateControls();

            Caption = Language.GameAccountConnection_Dialog.LinkUnlink_Captoin;
            _selector.Text = Language.GameAccountConnection_Dialog.RestoreSave_Question;
            _description.Text = Language.GameAccountConnection_Dialog.LinkUnlink_Text;

            var items = _selector.GetChilds<SocialItem>(true);
            foreach (var item in items)
            {
                UpdateItem(item);
            }

            CoreBase.Game.SocialManager.StateChanged += StateChangedHandler;
        }

        /// <summary>
        /// Unsubscribing before the base Clean stops SocialManager from keeping the panel alive
        /// through the handler and from refreshing controls that have been cleaned.
        /// </summary>
        public override void Clean()
        {
            CoreBase.Game.SocialManager.StateChanged -= StateChangedHandler;
            base.Clean();
        }

        /// <summary>
        /// Active mirrors IsLinked, so an unlinked item starts a link and a linked item starts an
        /// unlink.
        /// </summary>
        protected override void SocialClicked(SocialItem item)
        {
            base.SocialClicked(item);

            SoundManager.Instance.PlaySoundByName("click_base");
            if (!item.Active)
                CoreBase.Game.SocialManager.Link(item.Social, SocialLinkHandler);
            else
                CoreBase.Game.SocialManager.Unlink(item.Social, SocialUnlinkHandler);
        }

        private void SocialLinkHandler(bool result)
        {
        }

        private void SocialUnlinkHandler(bool result)
        {
        }

        /// <summary>
        /// Re-reads IsLinked for every item, then calls Update so the layout follows the new texts.
        /// </summary>
        private void StateChangedHandler()
        {
            var items = _selector.GetChilds<SocialItem>(true);
            foreach (var item in items)
            {
                UpdateItem(item);
            }
            Update();
        }

        /// <summary>
        /// Derives every item field from IsLinked. For example, a linked service gets Active true,
        /// the unlink button text, the linked description with the service name in {0}, and a
        /// disabled button.
        /// </summary>
        private void UpdateItem(SocialItem item) 
        {
            item.ButtonEnabled = !item.Social.IsLinked;
            item.Active = item.Social.IsLinked;
            item.ButtonText = item.Active ? Language.GameAccountConnection_Dialog.UnlinkBtn : Language.GameAccountConnection_Dialog.LinkBtn;
            item.Description = string.Format(item.Active ? Language.GameAccountConnection_Dialog.LinkUnlink_AccountLinked : 
                Language.GameAccountConnection_Dialog.LinkUnlink_AccountUnlinked, item.Social.Name);
            item.DescriptionVisible = true;
        }
    }
}
