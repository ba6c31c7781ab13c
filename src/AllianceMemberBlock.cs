/// <summary>
/// A list row for one possible resource recipient that holds a ResourceRecipientData and shows the
/// name, avatar, button text and button state through bindable EZData properties. Data comes either
/// through a constructor or later through UpdateInfo. Each path fills the bound fields only when
/// the data reports Initialized, and CreateControls repeats that fill once the prefab exists. A
/// click checks the recipient's kingdom, taken from Point.Z, and the march limit before it opens
/// the send-resource panel.
/// </summary>
public class AllianceMemberBlock : ControlWithAvatar
    {
        /// <summary>
        /// Set by the constructor and replaced by UpdateInfo; ControlClick, InitInfo and BlockData
        /// all read this same instance.
        /// </summary>
        private ResourceRecipientData _resourceRecipientData;

        /// <summary>
        /// Wraps the member data in a ResourceRecipientData and chains to the constructor that
        /// loads the prefab.
        /// </summary>
        public AllianceMemberBlock(Data.AllianceMemberData allianceMemberData)
            : this(new ResourceRecipientData(allianceMemberData))
        {
        }
        private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

        public EZData.Property<string> NameProperty
        {
            get { return _privateNameProperty; }
        }

        public string Name
        {
            get { return NameProperty.GetValue(); }
            set { NameProperty.SetValue(value); }
        }
        private readonly EZData.Property<string> _privateControlTextProperty = new EZData.Property<string>();

        public EZData.Property<string> ControlTextProperty
        {
            get { return _privateControlTextProperty; }
        }

        public string ControlText
        {
            get { return ControlTextProperty.GetValue(); }
            set { ControlTextProperty.SetValue(value); }
        }
        private readonly EZData.Property<bool> _privateIsLastProperty = new EZData.Property<bool>();

        public EZData.Property<bool> IsLastProperty
        {
            get { return _privateIsLastProperty; }
        }

        public bool IsLast
        {
            get { return IsLastProperty.GetValue(); }
            set { IsLastProperty.SetValue(value); }
        }
        private readonly EZData.Property<bool> _privateButtonEnabledProperty = new EZData.Property<bool>();

        public EZData.Property<bool> ButtonEnabledProperty
        {
            get { return _privateButtonEnabledProperty; }
        }

        public bool ButtonEnabled
        {
            get { return ButtonEnabledProperty.GetValue(); }
            set { ButtonEnabledProperty.SetValue(value); }
        }

        

        public AllianceMemberBlock(ResourceRecipientData resourceRecipientData)
            : base("BuildingsPanel/Market/AllianceMemberBlock")
        {
            _resourceRecipientData = resourceRecipientData;
        }

        /// <summary>
        /// The checks run in order, so a recipient in another kingdom gets the kingdom alert even
        /// when the march limit is also reached. The panel opens only when both checks pass; for
        /// example, with a limit of 3 and 3 marches already out, the caravan alert shows.
        /// </summary>
        public void ControlClick()
        {
            // Point.Z is compared with the city's KingdomId here and in InitInfo, so Z holds the
            // recipient's kingdom.
            if (CoreBase.Game.User.CurrentCity.KingdomId != _resourceRecipientData.Point.Z)
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention, Language.KingdomsWar.YouCannotHelpThisJarlBecauseInAnotherKingdom, new System.Action(PanelManager.Back), Language.Common.Close, null, null, false);
            }
            else if (Data.City.March.Count >= DataHelper.GetMaxMarch(Data.CityId))
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.Market_Dialog.ReachedMaxNumberOfTradingCaravansSentAtTheSameTime), new System.Action(PanelManager.Back), Language.Common.Close, null, null, false);
            }
            else
            {
                PanelManager.OpenSendResourcePanel(_resourceRecipientData, Data.CityId);
            }
        }

        public ResourceRecipientData BlockData
        {
            get
            {
                return _resourceRecipientData;
            }
        }

        /// <summary>
        /// The data is stored even when it is not Initialized, so a later CreateControls or
        /// UpdateInfo call can still fill the fields from it.
        /// </summary>
        private void UpdateInfo(ResourceRecipientData data)
        {
            _resourceRecipientData = data;
            if (!_resourceRecipientData.Initialized)
            {
                return;
            }
            InitInfo();
        }

        public void UpdateInfo(Data.AllianceMemberData data)
        {
            UpdateInfo(new ResourceRecipientData(data));
        }

        /// <summary>
        /// ControlText is set before the Initialized check, so the button label appears even when
        /// no recipient details are shown yet.
        /// </summary>
        protected override void CreateControls()
        {
            base.CreateControls();
            ControlText = Language.Common.Help;
            if (!_resourceRecipientData.Initialized)
            {
                return;
            }
            InitInfo();
        }

        /// <summary>
        /// Alliance members in another kingdom are drawn at 0.6 alpha with the button disabled, and
        /// those in the same kingdom at full alpha with the button enabled. For non-members only
        /// ButtonEnabled is set, to true, and the alpha is left unchanged.
        /// </summary>
        private void InitInfo()
        {
            Name = _resourceRecipientData.Name;
            InitAvatar(_resourceRecipientData.AvatarUrl);
 
            if (_resourceRecipientData.AllianceMember)
            {
                bool k_DestinationIsInSameKingdom = CoreBase.Game.User.CurrentCity.KingdomId == _resourceRecipientData.Point.Z;
                UIWidget.alpha = k_DestinationIsInSameKingdom ? 1.0f : 0.6f;
                ButtonEnabled = k_DestinationIsInSameKingdom;
            }
            else
            {
                ButtonEnabled = true;
            }
        }
    }
