/*
 * Shows the price side of a bank proposal (gold amount, current and old store price, bonus gold,
 * coin icon) and handles buying it. UpdateView has to run before any click, since it sets the
 * proposal and position used by BuyBtnClick and GetClick. BuyBtnClick looks up store prices in the
 * user's product list, stores them in static fields and starts the in-app purchase. It then sends
 * statistics, while CheckBuyBtnLocker blocks repeat clicks until billing finishes plus five
 * seconds. GetClick instead asks the server for a free-offer transaction.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BankPanelSwiped
{
    public class BankOfferPriceBlock : DynamicControl
    {
        private ProposalData _proposalData;
        private bool _buyBtnLock;
        private bool _buyIsPressed;
        /// <summary>
        /// Statistics position from UpdateView: index + 10 for indexes below 10, index + 100
        /// otherwise.
        /// </summary>
        private int _position;
        private readonly EZData.Property<string> _privateMoneyValueProperty = new EZData.Property<string>();
        private readonly EZData.Property<bool> _privateAdditionalGoldExistsProperty = new EZData.Property<bool>();
        private readonly EZData.Property<string> _privateAdditionalGoldValueProperty = new EZData.Property<string>();
        private readonly EZData.Property<bool> _privateOldPriceEnabledProperty = new EZData.Property<bool>();
        private readonly EZData.Property<string> _privatePriceValueProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateOldPriceValueProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateCoinsQuantityIconProperty = new EZData.Property<string>();
        /// <summary>
        /// Static, so shared by every instance: id, currency and price of the last purchase started
        /// from any price block.
        /// </summary>
        public static string LastOfferID;
        public static string LastOfferCurrency;
        public static string LastOfferPrice;

        public BankOfferPriceBlock() : base("BankPanelSwiped/BankOfferPriceBlock")
        {
        }

        public EZData.Property<string> MoneyValueProperty
        {
            get { return _privateMoneyValueProperty; }
        }

        public string MoneyValue
        {
            get { return MoneyValueProperty.GetValue(); }
            set { MoneyValueProperty.SetValue(value); }
        }

        public EZData.Property<bool> AdditionalGoldExistsProperty
        {
            get { return _privateAdditionalGoldExistsProperty; }
        }

        public bool AdditionalGoldExists
        {
            get { return AdditionalGoldExistsProperty.GetValue(); }
            set { AdditionalGoldExistsProperty.SetValue(value); }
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

        public EZData.Property<bool> OldPriceEnabledProperty
        {
            get { return _privateOldPriceEnabledProperty; }
        }

        public bool OldPriceEnabled
        {
            get { return OldPriceEnabledProperty.GetValue(); }
            set { OldPriceEnabledProperty.SetValue(value); }
        }

        public EZData.Property<string> PriceValueProperty
        {
            get { return _privatePriceValueProperty; }
        }

        public string PriceValue
        {
            get { return PriceValueProperty.GetValue(); }
            set { PriceValueProperty.SetValue(value); }
        }

        public EZData.Property<string> OldPriceValueProperty
        {
            get { return _privateOldPriceValueProperty; }
        }

        public string OldPriceValue
        {
            get { return OldPriceValueProperty.GetValue(); }
            set { OldPriceValueProperty.SetValue(value); }
        }

        public EZData.Property<string> CoinsQuantityIconProperty
        {
            get { return _privateCoinsQuantityIconProperty; }
        }

        public string CoinsQuantityIcon
        {
            get { return CoinsQuantityIconProperty.GetValue(); }
            set { CoinsQuantityIconProperty.SetValue(value); }
        }

        /// <summary>
        /// Does nothing without a billing instance, and ignores clicks while _buyBtnLock is set.
        /// IsProcessing is set before the coroutine starts, so its wait loop does not end on the
        /// first frame.
        /// </summary>
        public void BuyBtnClick()
        {
            if (InAppBilling.instance != null)
            {
                if (_buyBtnLock)
                {
                    return;
                }

                _buyIsPressed = true;
                InAppBilling.instance.IsProcessing = true;
                BankPanelContent.IsAnyOfferSelected = true;
                _buyBtnLock = true;
                CoreBase.Game.StartCoroutine(CheckBuyBtnLocker());

                // Offer lists come from the panel data; when both are missing or empty, this
                // proposal becomes their only entry so the statistics call gets a non-empty array.
                var ids = Data.Get<List<int>>("visibleOffers") ?? new List<int>();
                var offers = Data.Get<List<ProposalData>>("sortedOffers") ?? new List<ProposalData>();

                if (ids.Count == 0 && offers.Count == 0)
                {
                    offers.Add(_proposalData);
                    ids.Add(_proposalData.ProposalId);
                }

                // Values used if no product matches: empty price and currency, and an old price of
                // "0".
                string proposalPriceUsd = string.Empty;
                string proposalCurrency = string.Empty;
                string oldProposalPriceUsd = "0";

                // The user-local price and currency are preferred, else the USD price labelled
                // "USD". The loop does not stop at a match, so a later product with the same id
                // wins.
                foreach (var proposal in CoreBase.Game.User.BankProduct)
                {
                    if (proposal.ProductId == _proposalData.ProductId)
                    {
                        proposalPriceUsd = proposal.ProductUserPrice != null ? proposal.ProductUserPrice : proposal.ProductPriceUsd;
                        proposalCurrency = proposal.ProductUserCurrency != null ? proposal.ProductUserCurrency : "USD";
                    }

                    // OldProductId is an int matched against product ids by its string form, and
                    // only when it is positive.
                    if (_proposalData.OldProductId > 0)
                    {
                        if (proposal.ProductId == _proposalData.OldProductId.ToString())
                        {
                            oldProposalPriceUsd = proposal.ProductUserPrice != null ? proposal.ProductUserPrice : proposal.ProductPriceUsd;
                        }
                    }
                }

                CoreBase.Log("before changes:" + proposalPriceUsd + " " + oldProposalPriceUsd);

                LastOfferPrice = proposalPriceUsd;
                LastOfferCurrency = proposalCurrency;
                LastOfferID = _proposalData.ProposalId.ToString();

                // The purchase starts before statistics are sent; both use the same price and
                // currency strings.
                InAppBilling.instance.Buy(_proposalData.ProductId, _proposalData.ProposalId, proposalPriceUsd, proposalCurrency);
                BillingStatistics.BankWindowSelectEvent(_proposalData.ProposalId.ToString(), _position,this.Data.Get<int>("refreshClicksCount"), CoreBase.Game.BankManager.InitOffersArray(ids, offers));
                BillingStatistics.SendTransactionEvent_v2(_proposalData.ProposalId.ToString(), _position, proposalPriceUsd, proposalCurrency, oldProposalPriceUsd);
                SoundManager.Instance.PlaySoundByName("purchase");
            }
        }

        /// <summary>
        /// No lock or billing check: each click sends one server request.
        /// </summary>
        public void GetClick()
        {
            CoreBase.Server.Bank.FreeOfferTransaction(_proposalData.ProposalId);
            SoundManager.Instance.PlaySoundByName("purchase");
        }

        /// <summary>
        /// Waits frame by frame while IsProcessing is true, then five more seconds before
        /// unlocking, so the button stays blocked at least five seconds after billing finishes.
        /// </summary>
        public IEnumerator CheckBuyBtnLocker()
        {
            while (InAppBilling.instance.IsProcessing)
            {
                yield return null;
            }

            yield return new WaitForSeconds(5f);

            _buyBtnLock = false;
        }

        /// <summary>
        /// Sets the proposal and the statistics position; for example, index 3 gives 13 and index
        /// 12 gives 112.
        /// </summary>
        public void UpdateView(ProposalData proposalData, int index)
        {
            _proposalData = proposalData;
            _position = index < 10 ? index + 10 : index + 100;

            OldPriceEnabled = _proposalData.OldProductId > 0;
            MoneyValue = Helper.FormatNumberWithSeparator(_proposalData.Money);
            // Shows "0" when the product id is not among the user's bank products.
            PriceValue = GetProposalPriceById(_proposalData.ProductId);

            // OldPriceValue is written only when a matching product is found; otherwise it keeps
            // its previous value.
            if (_proposalData.OldProductId > 0)
            {
                int i;
                var arr = CoreBase.Game.User.BankProduct;

                for (i = 0; i < arr.Count; i++) {
                    var product = arr[i];

                    if (product.ProductId == _proposalData.OldProductId.ToString()) {
                        OldPriceValue = product.ProductPrice;
                        break;
                    }
                }
            }

            AdditionalGoldExists = _proposalData.AdditionalMoney > 0;
            AdditionalGoldValue = GetAdditionalGoldValue(_proposalData);

            // IconId None maps to icon 1; any other value uses its numeric value, so a value of 3
            // gives "icon_3".
            var iconId = _proposalData.IconId != ProposalIconId.None ? (int)_proposalData.IconId : 1;
            CoinsQuantityIcon = "icon_" + iconId;
        }

        private string GetProposalPriceById(string id)
        {
            int i;
            var arr = CoreBase.Game.User.BankProduct;

            for (i = 0; i < arr.Count; i++)
            {
                var product = arr[i];

                if (product.ProductId == id)
                {
                    return product.ProductPrice;
                }
            }

            return "0";
        }

        private string GetAdditionalGoldValue(ProposalData data)
        {
            // Empty string when there is no positive bonus, otherwise the bonus formatted by
            // Helper with a second argument of 0.
            return data.AdditionalMoney > 0 ? Helper.FormatNumberWithSeparator(data.AdditionalMoney, 0) : string.Empty;
        }
    }
}
