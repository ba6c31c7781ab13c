/*
 * Entry panel offering two actions: link the current account to a service, or restore a saved
 * account. It builds a captioned background with a description and a selector that holds two
 * ActionItems. Each click plays a sound and asks PanelManager to open the save or the restore
 * panel. Its two color constants are shared with the account dialogs for their text and
 * service-name colors.
 */
namespace Social
{
    public class SocialPanel : CaptionPanel
    {
        /// <summary>
        /// Hex colors without a prefix, used inside bracketed tags such as "[DCA563]text[-]" by
        /// OverwriteAccountDialog and RestoreAccountDialog.
        /// </summary>
        public const string TEXT_COLOR = "DCA563";
        public const string SOCIAL_NAME_COLOR = "FFF5B6";

        protected override void CreateControls()
        {
            base.CreateControls();

            AddTopBorder();
            Caption = Language.GameAccountConnection_Dialog.RestoreSaveCaption;
            var bg = AddChild<BackgroundControl>();
            AddUpSpacing(bg);
            var description = bg.AddChild<Description>();
            description.Text = Language.GameAccountConnection_Dialog.RestoreSave_Text;
            AddSpacingAfterDescription(bg);

            var selector = bg.AddChild<Selector>();
            selector.Text = Language.GameAccountConnection_Dialog.RestoreSave_Question;
            var horizontal = selector.AddChild<HorizontalLayout>(new HorizontalLayout(HorizontalAnchor.Center));

            // The two ActionItems are independent, separated by the AddHorizontalSpacing gap, and
            // load their icons from fixed resource paths.
            var linkItem = horizontal.AddChild<ActionItem>();
            linkItem.Text = Language.GameAccountConnection_Dialog.LinkCurrentAccountBtn;
            linkItem.SetImageFromResource(linkItem.IconProperty, "MainMenu/connect_account");
            linkItem.Clicked += SaveClickedHandler;

            AddHorizontalSpacing(horizontal);
            var restoreItem = horizontal.AddChild<ActionItem>();
            restoreItem.Text = Language.Common.RestoreSavedAccountBtn;
            restoreItem.SetImageFromResource(restoreItem.IconProperty, "MainMenu/recover_account");
            restoreItem.Clicked += RestoreClickedHandler;
        }

        private void SaveClickedHandler()
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            PanelManager.OpenSaveSocialPanel();
        }

        private void RestoreClickedHandler()
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            PanelManager.OpenRestoreSocialPanel();
        }

        /// <summary>
        /// A horizontal gap of 42 between the two actions; it is virtual like the vertical
        /// spacings, so subclasses can resize the layout.
        /// </summary>
        protected virtual void AddHorizontalSpacing(DynamicControl horizontal)
        {
            horizontal.AddChild<SpacingControl>(new SpacingControl(42, 0));
        }

        protected virtual void AddUpSpacing(DynamicControl bg)
        {
            bg.AddChild<SpacingControl>(new SpacingControl(0, 13));
        }

        protected virtual void AddSpacingAfterDescription(DynamicControl bg)
        {
            bg.AddChild<SpacingControl>(new SpacingControl(0, 17));
        }

        protected virtual void AddTopBorder()
        {
        }
    }
}
