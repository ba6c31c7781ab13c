/*
 * Dialog shown when a service account already holds game progress, offering Replace and Cancel. It
 * reads its inputs from the dialog's Data under the keys "social", "user", "yesCallback" and
 * "noCallback". It shows the found account and the current account as two AccountInfo cards. Rows
 * of the current account that are lower than, or differ from, the found account are highlighted.
 * Layout pieces, colors, texts and buttons come from virtual hooks that subclasses can override.
 */
using Data;
using System;

namespace Social
{
    public class OverwriteAccountDialog : CompactDialog
    {
        #region ctor
        public OverwriteAccountDialog() : base(null)
        {
        }

        protected override void CreateControls()
        {
            base.CreateControls();
            _useFullRect = true;

            var caption = new DialogCaptionControl();
            caption.Text = Language.GameAccountConnection_Dialog.GameAccountFound_Caption;
            caption.CloseClicked += NoClickedHandler;
            AddCompactControl(AddChild<DialogCaptionControl>(caption));

            var bg = AddBackground();
            AddUpSpacing(bg);

            // A missing "social" entry is tolerated: the name shows as "(NULL)", and the avatar
            // URL passed on is null.
            var social = Data.Get<Social>("social");
            var socialName = social != null ? social.Name : "(NULL)";
            // Wraps the service name in its own color so it stands out inside the first sentence,
            // which takes it as {0}.
            string socialText = $"[{GetSocialNameColor()}]{socialName}[-]";
            var textControl = GetFirstTextControl(socialText);
            AddCompactControl(bg.AddChild<DynamicControl>(textControl));
            AddSpacingAfterFirstText(bg);

            var userData = Data.Get<Data.Social.UserData>("user");
            AccountInfo.UserData data = new AccountInfo.UserData();
            // A missing "user" record yields a default UserData, so the found-account card shows
            // empty text, zero numbers and DateTime.MinValue dates.
            data = userData != null ? new AccountInfo.UserData(userData, social != null ? social.AvatarUrl : null) : default(AccountInfo.UserData);
            // The found account's card receives the social, so it shows the service icon.
            AddCompactControl(bg.AddChild<AccountInfo>(IoCSetup.Resolve<AccountInfo>(
                string.Format(Language.GameAccountConnection_Dialog.GameAccountFound_Info, socialName), data, social)));

            AddSpacingAfterFirstAccount(bg);
            textControl = GetSecondTextControl();
            AddCompactControl(bg.AddChild<DynamicControl>(textControl));
            // No social is passed for the current account, so its card hides the service icon;
            // GetMe compares this account with the found one to set the highlight flags.
            AddCompactControl(bg.AddChild<AccountInfo>(IoCSetup.Resolve<AccountInfo>(
                Language.GameAccountConnection_Dialog.GameAccountFound_CurrentGameInfo, GetMe(data))));

            AddSpacingBeforeButtons(bg);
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
        /// This horizontal gap between the two buttons is only added to the row; unlike the
        /// vertical gaps, it is not passed to AddCompactControl.
        /// </summary>
        protected virtual DynamicControl AddButtonsSpacing(DynamicControl h)
        {
            return h.AddChild<SpacingControl>(new SpacingControl(34, 0));
        }

        /// <summary>
        /// Plays the click sound, then runs the yesCallback stored in Data if there is one; without
        /// a callback, the click only plays the sound.
        /// </summary>
        private void YesClickedHandler()
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            var yesCallback = Data.Get<Action>("yesCallback");
            if (yesCallback != null)
                yesCallback();
        }

        /// <summary>
        /// Shared by the Cancel button and the caption's close button, so both paths report through
        /// the same noCallback.
        /// </summary>
        private void NoClickedHandler()
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            var noCallback = Data.Get<Action>("noCallback");
            if (noCallback != null)
                noCallback();
        }

        /// <summary>
        /// Builds the current player's UserData from CoreBase.Game.User and its current city, then
        /// sets highlights relative to other. Power and castle are highlighted only when strictly
        /// lower, the kingdom when it differs, and the start when the calendar day differs, with
        /// time of day ignored. For example, two registrations on the same day at different hours
        /// give no start highlight.
        /// </summary>
        private AccountInfo.UserData GetMe(AccountInfo.UserData other)
        {
            AccountInfo.UserData me = new AccountInfo.UserData();
            var user = CoreBase.Game.User;
            var city = user.CurrentCity;
            me.Username = user.Name;
            me.Power = user.Power;
            me.Castle = city.Castle.Level;
            me.Kingdom = city.KingdomId;
            me.RegisterTime = user.RegisterTime;
            me.VisitTime = user.ConnectTime;
            me.AvatarUrl = CoreBase.Game.User.Avatar;

            me.HighlightPower = me.Power < other.Power;
            me.HighlightCastle = me.Castle < other.Castle;
            me.HighlightKingdom = me.Kingdom != other.Kingdom;
            me.HighlightStart = me.RegisterTime.Year != other.RegisterTime.Year || me.RegisterTime.Month != other.RegisterTime.Month ||
                me.RegisterTime.Day != other.RegisterTime.Day;
            return me;
        }

        #endregion

        /// <summary>
        /// Virtual so a subclass can supply a differently styled background; every block and gap
        /// below is added to the returned control.
        /// </summary>
        protected virtual DynamicControl AddBackground()
        {
            return AddChild<BackgroundControl>();
        }

        protected virtual void AddSpacingBeforeButtons(DynamicControl bg)
        {
            AddCompactControl(bg.AddChild<SpacingControl>(new SpacingControl(0, 9)));
        }

        protected virtual void AddSpacingAfterFirstText(DynamicControl bg)
        {
            AddCompactControl(bg.AddChild<SpacingControl>(new SpacingControl(0, 5)));
        }

        protected virtual void AddUpSpacing(DynamicControl bg)
        {
            AddCompactControl(bg.AddChild<SpacingControl>(new SpacingControl(0, 22)));
        }

        protected virtual void AddSpacingAfterFirstAccount(DynamicControl bg)
        {
            AddCompactControl(bg.AddChild<SpacingControl>(new SpacingControl(0, 12)));
        }

        protected virtual void AddBottomSpacing(DynamicControl bg)
        {
            AddCompactControl(bg.AddChild<SpacingControl>(new SpacingControl(0, 21)));
        }

        /// <summary>
        /// Color for the plain text blocks, taken from SocialPanel so the panels and dialogs share
        /// one palette.
        /// </summary>
        protected virtual string GetTextBlock1Color()
        {
            return SocialPanel.TEXT_COLOR;
        }

        protected virtual string GetSocialNameColor()
        {
            return SocialPanel.SOCIAL_NAME_COLOR;
        }

        /// <summary>
        /// Inserts the colored service name as {0} into the sentence, then wraps the whole sentence
        /// in the text color; the nested tag lets the name keep its own color inside it.
        /// </summary>
        protected virtual DynamicControl GetFirstTextControl(string socialText)
        {
            return new TextBlock1($"[{GetTextBlock1Color()}]{string.Format(Language.GameAccountConnection_Dialog.GameAccountFound_AccountLinkedToGame, socialText)}[-]");
        }

        protected virtual DynamicControl GetSecondTextControl()
        {
            return new TextBlock1($"[{GetTextBlock1Color()}]{Language.GameAccountConnection_Dialog.GameAccountFound_ReplaceAccount}[-]");
        }

        /// <summary>
        /// The Replace button uses the red template; the Cancel button below uses the grey one.
        /// </summary>
        protected virtual CommonButton GetRedButton()
        {
            return new CommonButton("Common/RedBigButton", Language.Common.ReplaceBtn, true);
        }

        protected virtual CommonButton GetGreyButton()
        {
            return new CommonButton("Common/GreyBigButton", Language.Common.Cancel, true);
        }
    }
}
