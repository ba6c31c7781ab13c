/*
 * Dialog for restoring progress from an account found on a service, with Restore and Cancel
 * buttons. Like OverwriteAccountDialog, it reads "social", "user", "yesCallback" and "noCallback"
 * from Data. It also reads an "isAccountSaved" flag that chooses the text of its third block. Only
 * the found account's card is shown. The caption's close button and Cancel share NoClickedHandler,
 * and the texts, spacing and buttons come from virtual hooks.
 */
using Data;
using System;

namespace Social
{
    public class RestoreAccountDialog : CompactDialog
    {
        public RestoreAccountDialog() : base(null)
        {
        }

        protected override void CreateControls()
        {
            base.CreateControls();

            var caption = new DialogCaptionControl();
            caption.Text = Language.GameAccountConnection_Dialog.GameAccountFound_Caption;
            caption.CloseClicked += NoClickedHandler;
            AddCompactControl(AddChild<DialogCaptionControl>(caption));

            var bg = AddBackground();
            AddUpSpacing(bg);

            var firstText = GetFirstTextControl();
            AddCompactControl(bg.AddChild<DynamicControl>(firstText));
            AddSpacingAfterFirstText(bg);

            // This dialog reads social.AvatarUrl and social.Name directly, so callers must put a
            // non-null "social" in Data.
            var social = Data.Get<Social>("social");
            var userData = Data.Get<Data.Social.UserData>("user");
            AccountInfo.UserData data = new AccountInfo.UserData();
            // A missing "user" record gives a default UserData, so the card shows empty text and
            // zero values.
            data = userData != null ? new AccountInfo.UserData(userData, social.AvatarUrl) : default(AccountInfo.UserData);

            AddCompactControl(bg.AddChild<AccountInfo>(IoCSetup.Resolve<AccountInfo>(string.Format(Language.GameAccountConnection_Dialog.GameAccountFound_Info, social.Name), data, social)));

            AddAfterAccountInfoSpacing(bg);
            var second = GetSecondTextControl();
            AddCompactControl(bg.AddChild<DynamicControl>(second));
            AddAfterSecondTextSpacing(bg);

            // The flag only chooses which warning text the third block shows.
            bool isAccountSaved = Data.Get<bool>("isAccountSaved");
            var third = GetThirdTextControl(isAccountSaved);
            AddCompactControl(bg.AddChild<DynamicControl>(third));
            AddAfterThirdTextSpacing(bg);

            var horizontal = AddCompactControl(bg.AddChild<HorizontalLayout>(new HorizontalLayout(HorizontalAnchor.Center)));

            var yesButton = GetRedButton();
            yesButton.Clicked += YesClickedHandler;
            horizontal.AddChild<CommonButton>(yesButton);
            AddButtonsSpacing(horizontal);

            var noButton = GetGreyButton();
            noButton.Clicked += NoClickedHandler;
            horizontal.AddChild<CommonButton>(noButton);

            AddBottomSpacing(bg);
        }

        /// <summary>
        /// Vertical gaps between the dialog's blocks; each gap is registered through
        /// AddCompactControl like the blocks around it.
        /// </summary>
        protected virtual void AddUpSpacing(DynamicControl layout)
        {
            AddCompactControl(layout.AddChild<SpacingControl>(new SpacingControl(0, 22)));
        }

        protected virtual void AddAfterAccountInfoSpacing(DynamicControl layout)
        {
            AddCompactControl(layout.AddChild<SpacingControl>(new SpacingControl(0, 12)));
        }

        protected virtual void AddAfterSecondTextSpacing(DynamicControl layout)
        {
            AddCompactControl(layout.AddChild<SpacingControl>(new SpacingControl(0, 6)));
        }

        protected virtual void AddAfterThirdTextSpacing(DynamicControl layout)
        {
            AddCompactControl(layout.AddChild<SpacingControl>(new SpacingControl(0, 12)));
        }

        protected virtual void AddBottomSpacing(DynamicControl layout)
        {
            AddCompactControl(layout.AddChild<SpacingControl>(new SpacingControl(0, 21)));
        }

        protected virtual CommonButton GetRedButton()
        {
            return new CommonButton("Common/RedBigButton", Language.Common.Restore, true);
        }

        protected virtual CommonButton GetGreyButton()
        {
            return new CommonButton("Common/GreyBigButton", Language.Common.Cancel, true);
        }

        protected virtual void AddSpacingAfterFirstText(DynamicControl bg)
        {
            AddCompactControl(bg.AddChild<SpacingControl>(new SpacingControl(0, 2)));
        }

        /// <summary>
        /// The gap between the two buttons is only added to the row and is not registered through
        /// AddCompactControl.
        /// </summary>
        protected virtual DynamicControl AddButtonsSpacing(DynamicControl h)
        {
            return h.AddChild<SpacingControl>(new SpacingControl(34, 0));
        }

        /// <summary>
        /// Plays the click sound, then runs the yesCallback stored in Data, if there is one.
        /// </summary>
        private void YesClickedHandler()
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            var yesCallback = Data.Get<Action>("yesCallback");
            if (yesCallback != null)
                yesCallback();
        }

        /// <summary>
        /// Also attached to the caption's close button, so closing and cancelling report through
        /// the same noCallback.
        /// </summary>
        private void NoClickedHandler()
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            var noCallback = Data.Get<Action>("noCallback");
            if (noCallback != null)
                noCallback();
        }

        protected virtual DynamicControl AddBackground()
        {
            return AddChild<BackgroundControl>();
        }

        protected virtual DynamicControl GetFirstTextControl()
        {
            return new TextBlock1($"[{SocialPanel.TEXT_COLOR}]{Language.GameAccountConnection_Dialog.GameAccountFound_Text}");
        }

        protected virtual DynamicControl GetSecondTextControl()
        {
            return new TextBlock1($"[{SocialPanel.TEXT_COLOR}] {Language.GameAccountConnection_Dialog.GameAccountFound_RestoreProgress} [-]");
        }

        /// <summary>
        /// isAccountSaved true shows GameAccountFound_Text1 and false shows
        /// GameAccountFound_Warning, both in the service-name color inside a TextBlock2.
        /// </summary>
        protected virtual DynamicControl GetThirdTextControl(bool isAccountSaved)
        {
            return new TextBlock2($@"[{SocialPanel.SOCIAL_NAME_COLOR}]{(isAccountSaved ? 
                Language.GameAccountConnection_Dialog.GameAccountFound_Text1 : Language.GameAccountConnection_Dialog.GameAccountFound_Warning)}[-]");
        }
    }
}
