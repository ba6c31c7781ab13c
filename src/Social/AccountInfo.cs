/*
 * Builds a read-only card that shows one game account: a caption, name, power, castle level,
 * kingdom, registration and last-visit dates, an avatar and an optional icon for the bound
 * service. The nested UserData struct carries the raw values. The constructor turns each value
 * into a display string once, wrapping it in a color tag produced by GetValueFormat and
 * GetTextColor, so subclasses can restyle the card by overriding those two methods. Every value is
 * held in an EZData property that the "Social/AccountInfo" template binds to, and the avatar
 * property is handed to Helper.LoadUserAvatar to be filled.
 */
using Data;

namespace Social
{
    public class AccountInfo : DynamicControl
    {
        /// <summary>
        /// Plain value carrier for one account. Each Highlight flag chooses the highlight color for
        /// its matching row and stays false unless a caller sets it.
        /// </summary>
        public struct UserData
        {
            public string Username;
            public double Power;
            public int Castle;
            public int Kingdom;
            public System.DateTime RegisterTime;
            public System.DateTime VisitTime;
            public string AvatarUrl;
            public bool HighlightPower;
            public bool HighlightCastle;
            public bool HighlightKingdom;
            public bool HighlightStart;

            /// <summary>
            /// Copies the server-side record and converts both Unix timestamps to local DateTime.
            /// All highlight flags start false, so a caller comparing two accounts has to set them
            /// afterwards.
            /// </summary>
            public UserData(Data.Social.UserData userData, string avatarUrl)
            {
                Username = userData.Username;
                Power = userData.Power;
                Castle = userData.CastleLevel;
                Kingdom = userData.KingdomId;
                RegisterTime = Helper.ConvertUnixTimeToLocalDateTime(userData.RegisterTime);
                VisitTime = Helper.ConvertUnixTimeToLocalDateTime(userData.VisitTime);
                AvatarUrl = avatarUrl;
                HighlightPower = HighlightCastle = HighlightKingdom = HighlightStart = false;
            }
        }

        #region Constants
        /// <summary>
        /// Hex color codes that replace {1} in the value format; the highlight code marks values
        /// the caller flagged.
        /// </summary>
        private const string TextColorNormal = "6b3005";
        private const string TextColorHighlight = "960000";
        #endregion

        #region Props
        /// <summary>
        /// Backing stores for the bindable properties below. Each public pair exposes the property
        /// object for binding and a typed wrapper that reads or writes its value.
        /// </summary>
        private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateUsernameProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privatePowerValueProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateCastleValueProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateKingdomValueProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateStartGameValueProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateSyncGameValueProperty = new EZData.Property<string>();
        private readonly EZData.Property<UnityEngine.Texture2D> _privateAvatarProperty = new EZData.Property<UnityEngine.Texture2D>();
        private readonly EZData.Property<string> _privateSocialIconProperty = new EZData.Property<string>();

        /// <summary>
        /// Formats every row once, at construction, so later changes to the UserData passed in
        /// never reach the card. Power is grouped with a "," separator before it is wrapped in its
        /// color tag.
        /// </summary>
        public AccountInfo(string caption, UserData data, Social social = null) : base("Social/AccountInfo")
        {
            Caption = caption;
            Username = data.Username;
            PowerValue = string.Format(GetValueFormat(), Helper.FormatNumberWithSeparator(data.Power, ",", false), GetTextColor(data.HighlightPower));
            CastleValue = string.Format(GetValueFormat(), data.Castle.ToString(), GetTextColor(data.HighlightCastle));
            // A kingdom id that is not a key of KingdomManager.KingdomsById shows the literal text
            // UNDEFINED instead of throwing on the dictionary lookup.
            var kingdom = CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(data.Kingdom) ?
                CoreBase.Game.KingdomManager.KingdomsById[data.Kingdom].Name : "UNDEFINED";
            KingdomValue = string.Format(GetValueFormat(), kingdom, GetTextColor(data.HighlightKingdom));
            StartGameValue = string.Format(GetValueFormat(), Helper.ConvertToString(data.RegisterTime, false, true), GetTextColor(data.HighlightStart));
            // The last-visit row is never highlighted, because it always asks for the normal
            // color.
            SyncGameValue = string.Format(GetValueFormat(), Helper.ConvertToString(data.VisitTime, false, true), GetTextColor(false));
            // The visibility is set in both cases, so a null social explicitly hides the icon and
            // leaves SocialIcon unset.
            SocialIconVisible = social != null;
            if (social != null)
                SocialIcon = GetSocialIcon(social);

            // Passes the property object rather than a texture, so Helper.LoadUserAvatar supplies
            // the avatar by writing to that property.
            Helper.LoadUserAvatar(data.AvatarUrl, AvatarProperty);
        }

        public EZData.Property<string> CaptionProperty
        {
            get { return _privateCaptionProperty; }
        }

        public string Caption
        {
            get { return CaptionProperty.GetValue(); }
            set { CaptionProperty.SetValue(value); }
        }

        public EZData.Property<string> UsernameProperty
        {
            get { return _privateUsernameProperty; }
        }

        public string Username
        {
            get { return UsernameProperty.GetValue(); }
            set { UsernameProperty.SetValue(value); }
        }

        public EZData.Property<string> PowerValueProperty
        {
            get { return _privatePowerValueProperty; }
        }

        public string PowerValue
        {
            get { return PowerValueProperty.GetValue(); }
            set { PowerValueProperty.SetValue(value); }
        }

        public EZData.Property<string> CastleValueProperty
        {
            get { return _privateCastleValueProperty; }
        }

        public string CastleValue
        {
            get { return CastleValueProperty.GetValue(); }
            set { CastleValueProperty.SetValue(value); }
        }

        public EZData.Property<string> KingdomValueProperty
        {
            get { return _privateKingdomValueProperty; }
        }

        public string KingdomValue
        {
            get { return KingdomValueProperty.GetValue(); }
            set { KingdomValueProperty.SetValue(value); }
        }

        public EZData.Property<string> StartGameValueProperty
        {
            get { return _privateStartGameValueProperty; }
        }

        public string StartGameValue
        {
            get { return StartGameValueProperty.GetValue(); }
            set { StartGameValueProperty.SetValue(value); }
        }

        public EZData.Property<string> SyncGameValueProperty
        {
            get { return _privateSyncGameValueProperty; }
        }

        public string SyncGameValue
        {
            get { return SyncGameValueProperty.GetValue(); }
            set { SyncGameValueProperty.SetValue(value); }
        }

        public EZData.Property<UnityEngine.Texture2D> AvatarProperty
        {
            get { return _privateAvatarProperty; }
        }

        public UnityEngine.Texture2D Avatar
        {
            get { return AvatarProperty.GetValue(); }
            set { AvatarProperty.SetValue(value); }
        }

        public EZData.Property<string> SocialIconProperty
        {
            get { return _privateSocialIconProperty; }
        }

        public string SocialIcon
        {
            get { return SocialIconProperty.GetValue(); }
            set { SocialIconProperty.SetValue(value); }
        }

        private readonly EZData.Property<bool> _privateSocialIconVisibleProperty = new EZData.Property<bool>();

        public EZData.Property<bool> SocialIconVisibleProperty
        {
            get { return _privateSocialIconVisibleProperty; }
        }

        public bool SocialIconVisible
        {
            get { return SocialIconVisibleProperty.GetValue(); }
            set { SocialIconVisibleProperty.SetValue(value); }
        }
        #endregion

        /// <summary>
        /// Composite format in which {0} is the value text and {1} is the color. For example, the
        /// value 12 with color 6b3005 gives "[6b3005]12[-]", where the trailing [-] closes the
        /// colored span.
        /// </summary>
        protected virtual string GetValueFormat()
        {
            return "[{1}]{0}[-]";
        }

        /// <summary>
        /// Returns the highlight color for flagged values and the normal color otherwise. It is
        /// virtual so a subclass can change the palette.
        /// </summary>
        protected virtual string GetTextColor(bool highlight)
        {
            return highlight ? TextColorHighlight : TextColorNormal;
        }

        /// <summary>
        /// Maps the bound service to a short icon key: Facebook gives "fb", GameCenter "gc" and
        /// PlayGames "gp". Any other service value falls back to "fb".
        /// </summary>
        private string GetSocialIcon(Social social)
        {
            switch (social.Service)
            {
                case Braredex.Vikings.Server.API.BindingService.Facebook:
                    return "fb";
                case Braredex.Vikings.Server.API.BindingService.GameCenter:
                    return "gc";
                case Braredex.Vikings.Server.API.BindingService.PlayGames:
                    return "gp";
                default: 
                    return "fb";
            }
        }
    }
}
