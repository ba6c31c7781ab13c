/*
 * Runs the get-acquainted panel, where the player sets a display name and picks an avatar, with
 * the option of linking a Facebook account first. The UI values live in EZData Property objects,
 * and each is exposed through a [Value] wrapper for binding. CreateControls seeds the labels, name
 * and avatar. FillIcons then builds the keyed icon list, and UpdateIcons loads the visible ten
 * slots; ClickLeft and ClickRight scroll those slots and keep SelectedAvatar on the same key. A
 * successful Facebook link reruns the same seeding through FBLogin. SaveClick validates the name
 * and asks the server to rename when it changed, and ClosePanel applies the avatar and leaves the
 * panel.
 */
using System;
using System.Collections.Generic;
using EZData;
using Facebook.Unity;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class LetGetAcquaintedContent : DynamicControl
    {
        /// <summary>
        /// The ten icon slots form 5 columns of 2. Each page step scrolls one column, which is two
        /// dictionary keys, so the last page is ceil(count / 2) - 5.
        /// </summary>
        private const int AVATARS_COLUMN_COUNT = 5;
        /// <summary>
        /// URL or avatar path of the icon currently shown in MainAvatar; ClosePanel compares it
        /// with the user's stored avatar to decide whether to send a change.
        /// </summary>
        protected string _selectedIcon;
        /// <summary>
        /// Column offset of the grid: slot n shows the icon with key 2 * _page + n.
        /// </summary>
        private int _page;
        /// <summary>
        /// Keys are contiguous from 1. When a Facebook avatar URL exists it takes key 1 and the
        /// built-in avatars follow it.
        /// </summary>
        protected Dictionary<int, string> _icons;
        private readonly Property<string> _privateTypeYourLabelProperty = new Property<string>();

        public LetGetAcquaintedContent()
            : base("LetGetAcquainted/LetGetAcquainted")
        {
        }

        public Property<string> TypeYourLabelProperty
        {
            get { return _privateTypeYourLabelProperty; }
        }

        [Value]
        public string TypeYourLabel
        {
            get { return TypeYourLabelProperty.GetValue(); }
            set { TypeYourLabelProperty.SetValue(value); }
        }

        private readonly Property<string> _privatePlayerNameInputProperty = new Property<string>();

        public Property<string> PlayerNameInputProperty
        {
            get { return _privatePlayerNameInputProperty; }
        }

        [Value]
        public string PlayerNameInput
        {
            get { return PlayerNameInputProperty.GetValue(); }
            set { PlayerNameInputProperty.SetValue(value); }
        }

        private readonly Property<string> _privateSelectAvatarLabelProperty = new Property<string>();

        public Property<string> SelectAvatarLabelProperty
        {
            get { return _privateSelectAvatarLabelProperty; }
        }

        [Value]
        public string SelectAvatarLabel
        {
            get { return SelectAvatarLabelProperty.GetValue(); }
            set { SelectAvatarLabelProperty.SetValue(value); }
        }

        private readonly Property<string> _privateFBDescriptionProperty = new Property<string>();

        public Property<string> FBDescriptionProperty
        {
            get { return _privateFBDescriptionProperty; }
        }

        [Value]
        public string FBDescription
        {
            get { return FBDescriptionProperty.GetValue(); }
            set { FBDescriptionProperty.SetValue(value); }
        }

        private readonly Property<string> _privateBonusLabelProperty = new Property<string>();

        public Property<string> BonusLabelProperty
        {
            get { return _privateBonusLabelProperty; }
        }

        [Value]
        public string BonusLabel
        {
            get { return BonusLabelProperty.GetValue(); }
            set { BonusLabelProperty.SetValue(value); }
        }

        private readonly Property<string> _privateMoreLabelProperty = new Property<string>();

        public Property<string> MoreLabelProperty
        {
            get { return _privateMoreLabelProperty; }
        }

        [Value]
        public string MoreLabel
        {
            get { return MoreLabelProperty.GetValue(); }
            set { MoreLabelProperty.SetValue(value); }
        }

        private readonly Property<string> _privateSaveLabelProperty = new Property<string>();

        public Property<string> SaveLabelProperty
        {
            get { return _privateSaveLabelProperty; }
        }

        [Value]
        public string SaveLabel
        {
            get { return SaveLabelProperty.GetValue(); }
            set { SaveLabelProperty.SetValue(value); }
        }

        private readonly Property<string> _privateFacebookConnectLabelProperty = new Property<string>();

        public Property<string> FacebookConnectLabelProperty
        {
            get { return _privateFacebookConnectLabelProperty; }
        }

        [Value]
        public string FacebookConnectLabel
        {
            get { return FacebookConnectLabelProperty.GetValue(); }
            set { FacebookConnectLabelProperty.SetValue(value); }
        }

        private readonly Property<Texture2D> _privateMainAvatarProperty = new Property<Texture2D>();

        public Property<Texture2D> MainAvatarProperty
        {
            get { return _privateMainAvatarProperty; }
        }

        [Value]
        public Texture2D MainAvatar
        {
            get { return MainAvatarProperty.GetValue(); }
            set { MainAvatarProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateIsLeftActiveProperty = new Property<bool>();

        public Property<bool> IsLeftActiveProperty
        {
            get { return _privateIsLeftActiveProperty; }
        }

        [Value]
        public bool IsLeftActive
        {
            get { return IsLeftActiveProperty.GetValue(); }
            set { IsLeftActiveProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateIsRightActiveProperty = new Property<bool>();

        public Property<bool> IsRightActiveProperty
        {
            get { return _privateIsRightActiveProperty; }
        }

        [Value]
        public bool IsRightActive
        {
            get { return IsRightActiveProperty.GetValue(); }
            set { IsRightActiveProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateIsFBActivatedProperty = new Property<bool>();

        public Property<bool> IsFBActivatedProperty
        {
            get { return _privateIsFBActivatedProperty; }
        }

        [Value]
        public bool IsFBActivated
        {
            get { return IsFBActivatedProperty.GetValue(); }
            set { IsFBActivatedProperty.SetValue(value); }
        }

        private readonly Property<Texture2D> _privateIcon1Property = new Property<Texture2D>();

        public Property<Texture2D> Icon1Property
        {
            get { return _privateIcon1Property; }
        }

        [Value]
        public Texture2D Icon1
        {
            get { return Icon1Property.GetValue(); }
            set { Icon1Property.SetValue(value); }
        }

        private readonly Property<Texture2D> _privateIcon2Property = new Property<Texture2D>();

        public Property<Texture2D> Icon2Property
        {
            get { return _privateIcon2Property; }
        }

        [Value]
        public Texture2D Icon2
        {
            get { return Icon2Property.GetValue(); }
            set { Icon2Property.SetValue(value); }
        }

        private readonly Property<Texture2D> _privateIcon3Property = new Property<Texture2D>();

        public Property<Texture2D> Icon3Property
        {
            get { return _privateIcon3Property; }
        }

        [Value]
        public Texture2D Icon3
        {
            get { return Icon3Property.GetValue(); }
            set { Icon3Property.SetValue(value); }
        }

        private readonly Property<Texture2D> _privateIcon4Property = new Property<Texture2D>();

        public Property<Texture2D> Icon4Property
        {
            get { return _privateIcon4Property; }
        }

        [Value]
        public Texture2D Icon4
        {
            get { return Icon4Property.GetValue(); }
            set { Icon4Property.SetValue(value); }
        }

        private readonly Property<Texture2D> _privateIcon5Property = new Property<Texture2D>();

        public Property<Texture2D> Icon5Property
        {
            get { return _privateIcon5Property; }
        }

        [Value]
        public Texture2D Icon5
        {
            get { return Icon5Property.GetValue(); }
            set { Icon5Property.SetValue(value); }
        }

        private readonly Property<Texture2D> _privateIcon6Property = new Property<Texture2D>();

        public Property<Texture2D> Icon6Property
        {
            get { return _privateIcon6Property; }
        }

        [Value]
        public Texture2D Icon6
        {
            get { return Icon6Property.GetValue(); }
            set { Icon6Property.SetValue(value); }
        }

        private readonly Property<Texture2D> _privateIcon7Property = new Property<Texture2D>();

        public Property<Texture2D> Icon7Property
        {
            get { return _privateIcon7Property; }
        }

        [Value]
        public Texture2D Icon7
        {
            get { return Icon7Property.GetValue(); }
            set { Icon7Property.SetValue(value); }
        }

        private readonly Property<Texture2D> _privateIcon8Property = new Property<Texture2D>();

        public Property<Texture2D> Icon8Property
        {
            get { return _privateIcon8Property; }
        }

        [Value]
        public Texture2D Icon8
        {
            get { return Icon8Property.GetValue(); }
            set { Icon8Property.SetValue(value); }
        }

        private readonly Property<Texture2D> _privateIcon9Property = new Property<Texture2D>();

        public Property<Texture2D> Icon9Property
        {
            get { return _privateIcon9Property; }
        }

        [Value]
        public Texture2D Icon9
        {
            get { return Icon9Property.GetValue(); }
            set { Icon9Property.SetValue(value); }
        }

        private readonly Property<Texture2D> _privateIcon10Property = new Property<Texture2D>();

        public Property<Texture2D> Icon10Property
        {
            get { return _privateIcon10Property; }
        }

        [Value]
        public Texture2D Icon10
        {
            get { return Icon10Property.GetValue(); }
            set { Icon10Property.SetValue(value); }
        }

        private readonly Property<int> _privateSelectedAvatarProperty = new Property<int>();

        public Property<int> SelectedAvatarProperty
        {
            get { return _privateSelectedAvatarProperty; }
        }

        [Value]
        public int SelectedAvatar
        {
            get { return SelectedAvatarProperty.GetValue(); }
            set { SelectedAvatarProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateIconVisibilityProperty = new Property<bool>();

        public Property<bool> IconVisibilityProperty
        {
            get { return _privateIconVisibilityProperty; }
        }

        [Value]
        public bool IconVisibility
        {
            get { return IconVisibilityProperty.GetValue(); }
            set { IconVisibilityProperty.SetValue(value); }
        }

        /// <summary>
        /// Number of built-in avatars FillIcons appends after the optional Facebook entry; with the
        /// default 10 plus a Facebook avatar there are 11 keys.
        /// </summary>
        protected int _avatarsCount = 10;

        /// <summary>
        /// Detaches the Facebook login handlers before base cleanup so the manager cannot call back
        /// into a torn-down control; removing a handler that is not attached is a no-op for C#
        /// events.
        /// </summary>
        public override void Clean()
        {
            CoreBase.Game.FacebookManager.FbConnected -= SuccessLoginHandler;
            CoreBase.Game.FacebookManager.FbNotLoggedIn -= UnsuccessLoginHandler;
            base.Clean();
        }

        protected override void CreateControls()
        {
            base.CreateControls();
            TypeYourLabel = Language.Stronghold_Dialog.Connected_Win_Name_ChangeName;
            SelectAvatarLabel = Language.Common.ChangeIcon;
            // Shows the Facebook acquaintance reward from the common dictionary, converted to
            // double for formatting and prefixed with "+".
            BonusLabel = "+" +
                         Helper.FormatNumberWithSeparator((double)CoreBase.Game.Dictionary.Commons[CommonConstants.FacebookAcquaintanceReward].Value);
            MoreLabel = GetMoreLabelText();
            SaveLabel = Language.Common.Save;
            PlayerNameInputProperty.OnChange += NameInputHandler;
            // Snapshot of the login state at creation; FBLogin refreshes it after a later
            // successful link.
            IsFBActivated = FB.IsLoggedIn;
            if (FB.IsLoggedIn)
            {
                PlayerNameInput = CoreBase.Game.FacebookManager.UserName;
                FBDescription = Language.AcquaintanceWithPlayer_Dialog.YouSuccessfullyLoggedInFacebookAndActivatedFacebookConnectOpportunities;
            }
            else
            {
                PlayerNameInput = CoreBase.Game.User.Name;
                FBDescription = Language.AcquaintanceWithPlayer_Dialog.GetValuablePrizeAndOpportunityToUseYourPhotoInGameWithFacebookConnect;
            }
            // An empty Facebook avatar URL means there is no Facebook picture, so the stored user
            // avatar is used instead.
            _selectedIcon = CoreBase.Game.FacebookManager.UserAvatarURL != string.Empty ? CoreBase.Game.FacebookManager.UserAvatarURL : CoreBase.Game.User.Avatar;
            Helper.LoadUserAvatar(_selectedIcon,
                                  MainAvatarProperty);
            // FillIcons ends by clicking slot 1, so _selectedIcon and MainAvatar end up as key 1.
            // It does not load the grid textures, which is why UpdateIcons must follow.
            FillIcons();
            UpdateIcons();
        }

        protected void NameInputHandler()
        {
        }

        /// <summary>
        /// Scrolls the grid one column back and keeps the highlighted icon on the same key. Key = 2
        /// * page + slot, so when page drops by 1 the slot rises by 2: page 1 slot 3 (key 5)
        /// becomes page 0 slot 5 (key 5).
        /// </summary>
        public void ClickLeft()
        {
            _page--;
            // At page 0 the step is undone and SelectedAvatar is left alone, because nothing
            // moved.
            if (_page < 0)
            {
                _page = 0;
            }
            else
            {
                SelectedAvatar += 2;
            }
            UpdateIcons();
            IsLeftActive = _page > 0;
            // Example: 11 keys give ceil(5.5) - 5 = 1 as the last page; 10 keys give 0, so right
            // stays disabled.
            IsRightActive = _page < (int)Math.Ceiling(0.5 * _icons.Count) - AVATARS_COLUMN_COUNT;
        }

        /// <summary>
        /// Mirror of ClickLeft: page rises by 1 and slot falls by 2. SelectedAvatar can drop below
        /// 1 when the selected key scrolls out of the ten shown.
        /// </summary>
        public void ClickRight()
        {
            _page++;
            // Past the last page the page is clamped and the selection stays unchanged; with 10
            // keys the last page is 0, so every click lands here.
            if (_page > (int)Math.Ceiling(0.5 * _icons.Count) - AVATARS_COLUMN_COUNT)
            {
                _page = (int)Math.Ceiling(0.5 * _icons.Count) - AVATARS_COLUMN_COUNT;
            }
            else
            {
                SelectedAvatar -= 2;
            }
            UpdateIcons();
            IsLeftActive = _page > 0;
            IsRightActive = _page < (int)Math.Ceiling(0.5 * _icons.Count) - AVATARS_COLUMN_COUNT;
        }

        /// <summary>
        /// Only shows an explanatory alert; it changes no state.
        /// </summary>
        [ValueCommand]
        public void MoreClick()
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                                         Language.Message.RegistrationWithFacebookConnectWillBringYouExtra1000GoldAndAllowsToUseYourNameAndIconFromSocialNetwork,
                                         PanelManager.Back, Language.Common.Close);
        }

        [ValueCommand]
        public void FBClick()
        {
            // Does nothing once Facebook is logged in. Otherwise the waiting sign stays up until
            // FacebookLinkHandler hides it.
            if (!FB.IsLoggedIn)
            {
                SoundManager.Instance.PlaySoundByName("click_base");
                Ngui.gui.Waiting.SignVisible = true;
                CoreBase.Game.SocialManager.Link(CoreBase.Game.SocialManager.Facebook, FacebookLinkHandler);
            }
        }

        /// <summary>
        /// Hides the waiting sign whether or not the link succeeded; a failed link leaves the panel
        /// as it was.
        /// </summary>
        private void FacebookLinkHandler(bool success)
        {
            Ngui.gui.Waiting.SignVisible = false;
            if (success)
            {
                FBLogin();
            }
        }

        /// <summary>
        /// num is a boxed int slot number, and the icon key is 2 * _page + num. For example, page 1
        /// with slot 2 reads key 4. A key that is not in _icons makes the Dictionary indexer throw.
        /// </summary>
        public void IconClick(object num)
        {
            SelectedAvatar = (int)num;
            if (FB.IsLoggedIn && CoreBase.Game.FacebookManager.UserAvatarURL == _icons[2 * _page + (int)num])
            {
                _selectedIcon = CoreBase.Game.FacebookManager.UserAvatarURL;
            }
            else
            {
                _selectedIcon = _icons[2 * _page + (int)num];
            }
            Helper.LoadUserAvatar(_selectedIcon, MainAvatarProperty);
        }

        /// <summary>
        /// Handler for FacebookManager.FbNotLoggedIn. It hides the waiting sign and shows an alert
        /// only while Facebook is really not logged in.
        /// </summary>
        private void UnsuccessLoginHandler(ILoginResult result)
        {
            Ngui.gui.Waiting.SignVisible = false;
            // A late success is not treated as a failure; this early return also leaves both
            // handlers attached.
            if (FB.IsLoggedIn)
            {
                return;
            }
            PanelManager.OpenAlertDialog(Language.Message.Attention, (string)Language.Message.Warnings[100], PanelManager.Back, Language.Common.Close);

            // Reports the login failure to Bugsnag, with "unknown error" when the result carries
            // no error text.
            Bugsnag.Notify(new Exception(string.IsNullOrEmpty(result.Error) ? "unknown error" : result.Error));
            CoreBase.Game.FacebookManager.FbConnected -= SuccessLoginHandler;
            CoreBase.Game.FacebookManager.FbNotLoggedIn -= UnsuccessLoginHandler;
        }

        /// <summary>
        /// One-shot handler: it detaches itself and its failure twin first, so a repeated
        /// FbConnected event cannot run FBLogin twice.
        /// </summary>
        private void SuccessLoginHandler()
        {
            CoreBase.Game.FacebookManager.FbConnected -= SuccessLoginHandler;
            CoreBase.Game.FacebookManager.FbNotLoggedIn -= UnsuccessLoginHandler;
            Ngui.gui.Waiting.SignVisible = false;
            if (!FB.IsLoggedIn)
            {
                return;
            }
            FBLogin();
        }

        /// <summary>
        /// Switches the panel to the logged-in state using the Facebook name and picture.
        /// </summary>
        private void FBLogin()
        {
            IsFBActivated = FB.IsLoggedIn;
            FBDescription = Language.AcquaintanceWithPlayer_Dialog.YouSuccessfullyLoggedInFacebookAndActivatedFacebookConnectOpportunities;
            PlayerNameInput = CoreBase.Game.FacebookManager.UserName;
            _selectedIcon = CoreBase.Game.FacebookManager.UserAvatarURL != string.Empty
                                ? CoreBase.Game.FacebookManager.UserAvatarURL
                                : CoreBase.Game.User.Avatar;
            Helper.LoadUserAvatar(_selectedIcon,
                                  MainAvatarProperty);
            // FillIcons resets _page to 0 and rebuilds the keys, so the Facebook picture becomes
            // key 1 and is selected.
            FillIcons();
            UpdateIcons();
            // Lets the parent panel refresh after the content changed outside CreateControls.
            ParentPanel.Update();
        }

        [ValueCommand]
        public void SaveClick()
        {
            // Removing first means at most one ClosePanel subscription exists, so repeated saves
            // cannot close the panel twice.
            CoreBase.Server.User.UserProfileChanged -= ClosePanel;
            // The name is trimmed and then passed through stripMultipleSpaces; the empty check and
            // CorrectName both judge this result, not the raw input.
            var name = Helper.stripMultipleSpaces(PlayerNameInput.Trim());
            if (string.IsNullOrEmpty(name))
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterNewNameOfPlayer, PanelManager.Back, Language.Common.Close);
                return;
            }
            // CorrectName shows its own alert, so a rejected name simply returns here.
            if (!CorrectName(name))
            {
                return;
            }
            // While a server command is pending the click is silently ignored, and the player can
            // press Save again.
            if (Server.BasePlugin.IsWaitCommand)
            {
                return;
            }
            // string.Equals is ordinal and case-sensitive, so changing only the letter case still
            // counts as a rename.
            if (!CoreBase.Game.User.Name.Equals(name))
            {
                CoreBase.Server.User.ChangeName(name);
                // Only a rename waits for the server's profile-change reply to close the panel.
                CoreBase.Server.User.UserProfileChanged += ClosePanel;
            }
            else
            {
                // Nothing is awaited when the name is unchanged, so the panel closes at once with
                // no user data.
                ClosePanel(null);
            }
        }

        /// <summary>
        /// The UserData argument is not read. The avatar change is sent only when the chosen icon
        /// differs from the stored one, and the handler detaches itself before going back.
        /// </summary>
        private void ClosePanel(Data.UserData name)
        {
            if (!_selectedIcon.Equals(CoreBase.Game.User.Avatar))
            {
                CoreBase.Game.UserManager.ChangeAvatar(_selectedIcon);
            }
            CoreBase.Server.User.UserProfileChanged -= ClosePanel;
            PanelManager.Back();
        }

        /// <summary>
        /// Rebuilds the icon keys from scratch and resets paging to the first page.
        /// </summary>
        private void FillIcons()
        {
            _page = 0;
            if (_icons != null)
            {
                _icons.Clear();
                _icons = null;
            }
            _icons = new Dictionary<int, string>();
            int id = 0;
            // The Facebook picture, when present, always takes key 1, ahead of the built-in
            // avatars.
            if (CoreBase.Game.FacebookManager.UserAvatarURL != string.Empty)
            {
                _icons.Add(++id, CoreBase.Game.FacebookManager.UserAvatarURL);
            }
            for (int i = 1; i <= _avatarsCount; i++)
            {
                _icons.Add(++id, UserManager.GetAvatarPath(i));
            }
            IsLeftActive = false;
            // Right scrolling is possible only when there are more than 10 keys: 11 keys give 5.5
            // - 5 = 0.5 > 0, while 10 keys give 0.
            IsRightActive = 0.5 * id - AVATARS_COLUMN_COUNT > 0;

            SelectedAvatar = 1;
            // Slot 1 on page 0 is key 1, so this selects the first entry and loads it into
            // MainAvatar.
            IconClick(SelectedAvatar);
        }

        protected virtual string GetMoreLabelText()
        {
            return Language.Stronghold_Dialog.Tab_Info;
        }

        /// <summary>
        /// Loads keys 2 * _page + 1 through 2 * _page + 10 into Icon1 through Icon10. Example: page
        /// 1 loads keys 3 to 12.
        /// </summary>
        protected virtual void UpdateIcons()
        {
            TryToLoadAvatar(2 * _page + 1, Icon1Property);
            TryToLoadAvatar(2 * _page + 2, Icon2Property);
            TryToLoadAvatar(2 * _page + 3, Icon3Property);
            TryToLoadAvatar(2 * _page + 4, Icon4Property);
            TryToLoadAvatar(2 * _page + 5, Icon5Property);
            TryToLoadAvatar(2 * _page + 6, Icon6Property);
            TryToLoadAvatar(2 * _page + 7, Icon7Property);
            TryToLoadAvatar(2 * _page + 8, Icon8Property);
            TryToLoadAvatar(2 * _page + 9, Icon9Property);
            TryToLoadAvatar(2 * _page + 10, Icon10Property);
            // True only when the tenth slot has a key; on page 1 with 11 keys, key 12 is missing,
            // so it is false.
            IconVisibility = _icons.ContainsKey(2 * _page + 10);
        }

        /// <summary>
        /// A missing key skips the load, so that slot's property keeps whatever texture it held
        /// before.
        /// </summary>
        private void TryToLoadAvatar(int id, Property<Texture2D> property)
        {
            if (_icons.ContainsKey(id))
            {
                Helper.LoadUserAvatar(_icons[id], property);
            }
        }

        /// <summary>
        /// Length is checked inclusively from 3 to 20 characters. "Al" (2) and a 21-character name
        /// are rejected, while "Ali" passes.
        /// </summary>
        private static bool CorrectName(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterNewNameOfPlayer,
                                        PanelManager.Back, Language.Common.Close);
                return false;
            }
            if (input.Length < 3 || input.Length > 20)
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterAtLeast3Symbols,
                                 PanelManager.Back, Language.Common.Close);
                return false;
            }
            return true;
        }
    }
