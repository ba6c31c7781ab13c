/*
 * Shows one bank proposal as a bindable card: each EZData property backs a value the prefab binds
 * to, and the plain property of the same name reads and writes through it. The proposal is fixed
 * in the constructor, and CreateControls fills the properties from it once. A WiseJarl proposal
 * gets a fixed title and formatted bonus money; any other type gets its per-language title,
 * countdown flag and bonus gold fields. Both paths then start loading the banner image from the
 * proposal's URL into BannerImageProperty. After that, FrameUpdate rewrites the countdown text on
 * each call for all types except WiseJarl.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using System;
using UnityEngine;

namespace BankPanelSwiped
{
    public class BankOffer : DynamicControl
    {
        /// <summary>
        /// Prefab path chosen for a Free-type proposal whose Proposal value is exactly 0f.
        /// </summary>
        private const string FreeOfferPrefabName = "BankPanelSwiped/BankOffer";

        /// <summary>
        /// Proposal this card renders; set once in the constructor and read by CreateControls,
        /// FrameUpdate and the read-only accessors near the end.
        /// </summary>
        private readonly ProposalData _proposalData;
        /// <summary>
        /// Resolved in CreateControls, not in the constructor, so it is null until the control's
        /// contents are created.
        /// </summary>
        private IBankOfferHelper _helper;
        private bool _buyBtnLock;
        private bool _buyIsPressed;
        /// <summary>
        /// Backing stores for the public XProperty/X pairs below; the XProperty getter exposes the
        /// store for binding, the X property gets or sets its value.
        /// </summary>
        private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateRemainingTimeProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateRemainingTimeTextProperty = new EZData.Property<string>();
        private readonly EZData.Property<Texture2D> _privateBannerImageProperty = new EZData.Property<Texture2D>();
        private readonly EZData.Property<bool> _privateTimeEnableProperty = new EZData.Property<bool>();
        private readonly EZData.Property<string> _privateOldPriceTextProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateOldPriceTitleProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateFullListBtnTextProperty = new EZData.Property<string>();
        private readonly EZData.Property<bool> _privateOldPriceIsVisibleProperty = new EZData.Property<bool>();
        private readonly EZData.Property<string> _privateAdditionalMoneyProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateAdditionalPercentageProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateAdditionalPercentageTextProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateAdditionalGoldTextProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateAdditionalGoldValueProperty = new EZData.Property<string>();
        private readonly EZData.Property<bool> _privateAdditionalGoldExistsProperty = new EZData.Property<bool>();

        /// <summary>
        /// The prefab is picked in the base-call argument, before the body runs, so proposalData is
        /// dereferenced there and cannot be null. The float comparison is exact: a Proposal of
        /// 0.0001f does not count as free.
        /// </summary>
        public BankOffer(ProposalData proposalData) : base(proposalData.Proposal == 0f && proposalData.Type == ProposalType.Free ? FreeOfferPrefabName : "BankPanelSwiped/BankOffer")
        {
            _proposalData = proposalData;
        }

        public EZData.Property<string> TitleProperty
        {
            get { return _privateTitleProperty; }
        }

        /// <summary>
        /// WiseJarl proposals get a fixed localized string here; other types get the title for the
        /// current language or, failing that, the product id.
        /// </summary>
        public string Title
        {
            get { return TitleProperty.GetValue(); }
            set { TitleProperty.SetValue(value); }
        }

        public EZData.Property<string> RemainingTimeProperty
        {
            get { return _privateRemainingTimeProperty; }
        }

        /// <summary>
        /// Formatted countdown, rewritten on each FrameUpdate from the proposal's RemainingTime
        /// seconds; never written for WiseJarl proposals.
        /// </summary>
        public string RemainingTime
        {
            get { return RemainingTimeProperty.GetValue(); }
            set { RemainingTimeProperty.SetValue(value); }
        }

        public EZData.Property<string> RemainingTimeTextProperty
        {
            get { return _privateRemainingTimeTextProperty; }
        }

        public string RemainingTimeText
        {
            get { return RemainingTimeTextProperty.GetValue(); }
            set { RemainingTimeTextProperty.SetValue(value); }
        }

        public EZData.Property<Texture2D> BannerImageProperty
        {
            get { return _privateBannerImageProperty; }
        }

        public Texture2D BannerImage
        {
            get { return BannerImageProperty.GetValue(); }
            set { BannerImageProperty.SetValue(value); }
        }

        public EZData.Property<bool> TimeEnableProperty
        {
            get { return _privateTimeEnableProperty; }
        }

        /// <summary>
        /// Written only for non-WiseJarl proposals, as FinishTime &gt; 0; FrameUpdate keeps
        /// updating RemainingTime whether this is true or false.
        /// </summary>
        public bool TimeEnable
        {
            get { return TimeEnableProperty.GetValue(); }
            set { TimeEnableProperty.SetValue(value); }
        }

        public EZData.Property<string> OldPriceTextProperty
        {
            get { return _privateOldPriceTextProperty; }
        }

        public string OldPriceText
        {
            get { return OldPriceTextProperty.GetValue(); }
            set { OldPriceTextProperty.SetValue(value); }
        }

        public EZData.Property<string> OldPriceTitleProperty
        {
            get { return _privateOldPriceTitleProperty; }
        }

        public string OldPriceTitle
        {
            get { return OldPriceTitleProperty.GetValue(); }
            set { OldPriceTitleProperty.SetValue(value); }
        }

        public EZData.Property<string> FullListBtnTextProperty
        {
            get { return _privateFullListBtnTextProperty; }
        }

        public string FullListBtnText
        {
            get { return FullListBtnTextProperty.GetValue(); }
            set { FullListBtnTextProperty.SetValue(value); }
        }

        public EZData.Property<bool> OldPriceIsVisibleProperty
        {
            get { return _privateOldPriceIsVisibleProperty; }
        }

        public bool OldPriceIsVisible
        {
            get { return OldPriceIsVisibleProperty.GetValue(); }
            set { OldPriceIsVisibleProperty.SetValue(value); }
        }

        public EZData.Property<string> AdditionalMoneyProperty
        {
            get { return _privateAdditionalMoneyProperty; }
        }

        /// <summary>
        /// Written only on the WiseJarl path, through InitRegularOffer.
        /// </summary>
        public string AdditionalMoney
        {
            get { return AdditionalMoneyProperty.GetValue(); }
            set { AdditionalMoneyProperty.SetValue(value); }
        }

        public EZData.Property<string> AdditionalPercentageProperty
        {
            get { return _privateAdditionalPercentageProperty; }
        }

        /// <summary>
        /// The only display value filled for every proposal type, taken from the helper in
        /// CreateControls.
        /// </summary>
        public string AdditionalPercentage
        {
            get { return AdditionalPercentageProperty.GetValue(); }
            set { AdditionalPercentageProperty.SetValue(value); }
        }

        public EZData.Property<string> AdditionalPercentageTextProperty
        {
            get { return _privateAdditionalPercentageTextProperty; }
        }

        public string AdditionalPercentageText
        {
            get { return AdditionalPercentageTextProperty.GetValue(); }
            set { AdditionalPercentageTextProperty.SetValue(value); }
        }

        public EZData.Property<string> AdditionalGoldTextProperty
        {
            get { return _privateAdditionalGoldTextProperty; }
        }

        public string AdditionalGoldText
        {
            get { return AdditionalGoldTextProperty.GetValue(); }
            set { AdditionalGoldTextProperty.SetValue(value); }
        }

        public EZData.Property<string> AdditionalGoldValueProperty
        {
            get { return _privateAdditionalGoldValueProperty; }
        }

        public string AdditionalGoldValue
        {
            get { return AdditionalGoldValueProperty.GetValue(); }
            set { AdditionalGoldValueProperty.SetValue(value); }
        }

        public EZData.Property<bool> AdditionalGoldExistsProperty
        {
            get { return _privateAdditionalGoldExistsProperty; }
        }

        /// <summary>
        /// Written only for non-WiseJarl proposals, together with AdditionalGoldText and
        /// AdditionalGoldValue.
        /// </summary>
        public bool AdditionalGoldExists
        {
            get { return AdditionalGoldExistsProperty.GetValue(); }
            set { AdditionalGoldExistsProperty.SetValue(value); }
        }

        /// <summary>
        /// Read-only pass-throughs to the constructor's proposal, so callers can identify the offer
        /// behind this card.
        /// </summary>
        public ProposalType ProposalType
        {
            get { return _proposalData.Type; }
        }

        public int ProposalId
        {
            get { return _proposalData.ProposalId; }
        }

        public ProposalData ProposalData
        {
            get { return _proposalData; }
        }

        /// <summary>
        /// Runs after the base has built its controls. The helper is resolved first because the
        /// percentage line and the non-WiseJarl branch both call it.
        /// </summary>
        protected override void CreateControls()
        {
            base.CreateControls();
            _helper = IoCSetup.Resolve<IBankOfferHelper>();
            AdditionalPercentage = _helper.GetAdditionalPercentageValue(_proposalData);

            if (_proposalData.Type == ProposalType.WiseJarl)
            {
                // WiseJarl proposals skip the per-language title, countdown and bonus gold fields;
                // they only get this title and AdditionalMoney.
                Title = Language.Bank_Dialog.BestOfferForWiseJarl;

                InitRegularOffer();
            }
            else
            {
                // Titles is keyed by the lower-cased current language code; for example, a current
                // language of "EN" looks up "en". If there is no entry, the raw ProductId is shown
                // instead.
                Title = _proposalData.Titles.ContainsKey(LanguageInitializer.currentLang.ToLower()) ? _proposalData.Titles[LanguageInitializer.currentLang.ToLower()] : _proposalData.ProductId;
                FullListBtnText = Language.Bank_Dialog.ShowAllItems;
                RemainingTimeText = Language.Bank_Dialog.Remained;

                // Only a positive bonus shows the bonus gold row: an AdditionalMoney of 0 gives
                // false, 500 gives true.
                AdditionalGoldExists = _proposalData.AdditionalMoney > 0;
                AdditionalGoldText = Language.Bank_Dialog.BonusGold;
                AdditionalGoldValue = _helper.GetAdditionalGoldValue(_proposalData);

                TimeEnable = _proposalData.FinishTime > 0;
            }

            BankOffer bannerContainer = this;
            // Starts the banner load into BannerImageProperty for both proposal paths, with this
            // control passed as the container argument.
            Helper.LoadWebTexture(_proposalData.ImgUrl, BannerImageProperty, null, bannerContainer, true);
        }

        /// <summary>
        /// Base update first, then the countdown text is recomputed from the proposal's
        /// RemainingTime, so the card keeps ticking without a timer of its own. WiseJarl proposals
        /// return early and keep whatever RemainingTime held.
        /// </summary>
        protected override void FrameUpdate()
        {
            base.FrameUpdate();

            if (_proposalData.Type == ProposalType.WiseJarl)
            {
                return;
            }

            RemainingTime = Helper.SecondsToString(_proposalData.RemainingTime);
        }

        /// <summary>
        /// Called only from the WiseJarl branch of CreateControls; formats AdditionalMoney through
        /// Helper.FormatNumberWithSeparator.
        /// </summary>
        private void InitRegularOffer()
        {
            AdditionalMoney = Helper.FormatNumberWithSeparator(_proposalData.AdditionalMoney);
        }
    }
}
