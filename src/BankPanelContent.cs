/*
 * Builds the bank panel's scrolling offer list from the user's proposals, grouped by type, and
 * rebuilds it whenever the bank manager reports a change. While building, it records the order of
 * the offers, and through scroll visibility callbacks it records which offers were seen. Both
 * lists are stored in Data so that detail views and Clean can send the close statistic.
 * CreateControls subscribes to bank, purchase and user events, and Clean unsubscribes from them. A
 * completed purchase or enough user money can send the panel back.
 */
using System;
using System.Collections.Generic;
using Server;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Presents offers list.
/// </summary>
public class BankPanelContent : DynamicControl
{
    #region Fields

    /// <summary>
    /// Scroll.
    /// </summary>
    protected Scroll _scroll;

    /// <summary>
    /// Last scroll position.
    /// Set in ShowHandler.
    /// </summary>
    private int _lastScrollPosition;

    /// <summary>
    /// Offers in the order they were added to the scroll, across all types. It is recreated by each
    /// AddProposals call and published as "sortedOffers". Its first entry marks the top offer.
    /// </summary>
    private List<ProposalData> _sortedOffers;

    /// <summary>
    /// Static, so every instance shares it. Each constructor resets it to false, and Clean reads it
    /// to decide whether to skip the close statistic.
    /// </summary>
    public static bool IsAnyOfferSelected;

    /// <summary>
    /// Ids of offers whose scroll item has been visible at least once, with no duplicates. It is
    /// taken from Data in CreateControls, so ids stored earlier carry over.
    /// </summary>
    private List<int> _visibleOffers;
    private HintControl _hint;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    public BankPanelContent(string prefab = "BankEmptyControl")
        : base(prefab)
    {
        IsAnyOfferSelected = false;
    }

    #endregion

    #region Protected methods

    public override void Clean()
    {
        int refreshClicksCount = Data.Get<int>("refreshClicksCount");
        var sortedOffers = Data.Get<List<ProposalData>>("sortedOffers") ?? new List<ProposalData>();
        bool fullListBtnClick = Data.Get<bool>("fullListBtnClick");

        base.Clean();

        CoreBase.Game.BankManager.Changed -= ChangedHandler;
        CoreBase.Server.Bank.PurchaseCompleted -= PurchaseCompletedHandler;
        CoreBase.Game.UserManager.UserChanged -= UserChangedHandler;
        // The statistic is skipped when an offer was selected or the full-list button was used;
        // BankOfferInDetailExtended.Clean reports the same event on its own path.
        if (!IsAnyOfferSelected && !fullListBtnClick)
        {
            BillingStatistics.BankWindowCloseEvent(refreshClicksCount, CoreBase.Game.BankManager.InitOffersArray(_visibleOffers, sortedOffers));
        }
        _visibleOffers = null;
		_hint.ShowEvent -= ShowHandler;
		_hint.Clean();
		_hint = null;
    }

    private void PurchaseCompletedHandler(SocketEventData v)
    {
        // A negative requiredMoney makes any completed purchase close the panel. A positive value
        // is handled by UserChangedHandler instead, and zero triggers neither handler.
        var requiredMoney = Data.Get<int>("requiredMoney");
        if (requiredMoney < 0)
        {
            PanelManager.Back();
        }
    }

    private void UserChangedHandler()
    {
        int requiredMoney = Data.Get<int>("requiredMoney");
        // Example: with requiredMoney 500, the panel goes back as soon as the user's money reaches
        // 500 or more.
        if (requiredMoney > 0 && (CoreBase.Game.User.Money >= requiredMoney))
        {
            PanelManager.Back();
        }
    }

    /// <summary>
    /// Method is called when control is initialized.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = true;
        IsFlexibleWidth = true;

        AddTopBorder();

        // The full-list flag is reset once seen, so Clean of this view reports the close statistic
        // unless the flag is set again before then.
        bool fullListBtnClick = Data.Get<bool>("fullListBtnClick");
        if (fullListBtnClick)
        {
            Data.Set("fullListBtnClick", false);
        }
        _visibleOffers = Data.Get<List<int>>("visibleOffers") ?? new List<int>();
        _scroll = AddChild<Scroll>();
        _scroll.DisableInvisibleItems = true;
        _scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
        // Created before AddProposals because AddOffers passes _hint to every BankOffer it
        // creates.
        _hint = new HintControl(_scroll.Instance, 50);
        AddProposals();

        CoreBase.Game.BankManager.Changed += ChangedHandler;
        CoreBase.Server.Bank.PurchaseCompleted += PurchaseCompletedHandler;
        CoreBase.Game.UserManager.UserChanged += UserChangedHandler;
		_hint.ShowEvent += ShowHandler;
    }

    /// <summary>
    /// Adds controls before all special offers displaying.
    /// </summary>
    protected virtual void AddControlsBeforeSimpleOffers()
    {
        _scroll.AddChild(new VBorderSpacingControl(10));
    }

    protected virtual void AddTopBorder()
    {
        
    }

    /// <summary>
    /// Adds proposals to the scroll.
    /// </summary>
    protected virtual void AddOffers()
    {
        // The call order sets the order in _sortedOffers: trigger, event trigger, special, then
        // package. Simple offers follow later through AddSimpleOffers.
        AddOffers(ProposalType.TriggerOffer, "BankPanel/TriggerOffer/BankTriggerOfferItem", true, true);
        AddOffers(ProposalType.EventTriggerOffer, "BankPanel/EventTriggerOffer/BankEventTriggerOfferItem", true, true);
        AddOffers(ProposalType.SpecialOffer, "BankPanel/SpecialOffer/BankSpecialOfferItem", true, true);
        AddOffers(ProposalType.PackageOffer, "BankPanel/PackageOffer/BankPackageOfferItem", true, false);
    }

    /// <summary>
    /// Adds controls after all special offers displaying.
    /// </summary>
    protected virtual void AddSimpleOffers()
    {
        AddOffers(ProposalType.SimpleOffer, "BankPanel/SimpleOffer/BankSimpleOfferItem", true, false);
    }

    /// <summary>
    /// Add type offers.
    /// </summary>
    /// <param name="type"></param>
    /// <param name="prefab"></param>
    /// <param name="delimiterBetween">Need to add delimiter between offer</param>
    /// <param name="delimiterAfter">Need to add delimiter after offer</param>
    protected void AddOffers(ProposalType type, string prefab, bool delimiterBetween, bool delimiterAfter)
    {
        var itemsForRender = new List<ProposalData>();
        var proposals = CoreBase.Game.User.Proposals;
        for (var i = 0; i < proposals.Count; i++)
        {
            var item = proposals[i];
            if (item.Type == type)
            {
                itemsForRender.Add(item);
            }
        }
        // Appended and stored before the empty check, so a type with no offers still rewrites
        // "sortedOffers" in Data.
        _sortedOffers.AddRange(itemsForRender);
        Data.Set("sortedOffers", _sortedOffers);

        int count = itemsForRender.Count;
        if (count == 0)
            return;
        bool requireAdditionalSpace = GetRequireAdditionalSpace(type);

        int j = 0;
        for (var i = 0; i < itemsForRender.Count; i++)
        {
            var proposal = itemsForRender[i];
            // The last argument is true only for the proposal whose id equals the first id in
            // _sortedOffers, which is the first offer of the first type that has any offers. j is
            // the item's index within this type.
            _scroll.AddChild(IoCSetup.Resolve<BankOffer>(proposal, j, prefab, _hint, _sortedOffers[0].ProposalId == itemsForRender[i].ProposalId));
            // Dividers go only between items. With three items, two dividers are added, plus one
            // after the group when delimiterAfter is set. For package and simple offers, a 24-unit
            // spacer comes before each divider.
            if (++j < count)
            {
                if (delimiterBetween)
                {
                    if (requireAdditionalSpace)
                    {
                        AddAdditionalSpace();
                    }
                    _scroll.AddChild(new DynamicControl("BankPanel/Divider"));
                }
            }
        }
 
        if (delimiterAfter)
        {
            if (requireAdditionalSpace)
            {
                AddAdditionalSpace();
            }

            _scroll.AddChild(new DynamicControl("BankPanel/Divider"));
        }
    }


    /// <summary>
    /// Adds the additional space.
    /// </summary>
    protected virtual void AddAdditionalSpace()
    {
        _scroll.AddChild(new VBorderSpacingControl(24));
    }

    /// <summary>
    /// Adds the spacing before item.
    /// </summary>
    /// <param name="proposal">Proposal.</param>
    /// <param name="scroll">Scroll.</param>
    protected virtual void AddSpacingBeforeItem(ProposalData proposal, Scroll scroll)
    {
        
    }

    protected virtual bool GetRequireAdditionalSpace(ProposalType type)
    {
        return type == ProposalType.PackageOffer || type == ProposalType.SimpleOffer;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Sholds last active scroll position.
    /// </summary>
    private void ShowHandler()
    {
        _lastScrollPosition = _scroll.AbsoluteYOffset;
    }

    /// <summary>
    /// Add proposals to control list.
    /// </summary>
    private void AddProposals()
    {
        bool withoutRegular = Data.Get<bool>("withoutRegular");
        // Returns before _sortedOffers is reset, so a missing user or proposal list leaves the
        // scroll empty.
        if (CoreBase.Game.User == null || CoreBase.Game.User.Proposals == null)
            return;

        // Recreated on every build so that a rebuild from ChangedHandler does not append to the
        // previous order.
        _sortedOffers = new List<ProposalData>();

        // The refresh control sits above all offers.
        _scroll.AddChild(new BankRefreshOffersControl());

        AddOffers();
        // This spacing is added even when "withoutRegular" skips the simple offers.
        AddControlsBeforeSimpleOffers();
        if (!withoutRegular)
        {
            AddSimpleOffers();
        }
    }

    /// <summary>
    /// Proposal bank manager's proposals changed handler.
    /// </summary>
    private void ChangedHandler()
    {
        // _visibleOffers is kept across the rebuild, so offers seen before a refresh stay counted.
        LockUpdate(true);
        _scroll.CleanChilds();
        _scroll.ResetPosition();
        AddProposals();
        LockUpdate(false);
    }

    private void ItemVisibleChangedHandler(DynamicControl control, bool visible)
    {
        // Children that are not offers, such as dividers, spacers and the refresh control, are
        // ignored.
        var offerInfo = control as BankOffer;
        if (offerInfo == null)
            return;

        if (visible && !_visibleOffers.Contains(offerInfo.ProposalId))
        {
            _visibleOffers.Add(offerInfo.ProposalId);
            Data.Set("visibleOffers", _visibleOffers);
        }
        // Called on every change, whether the item is shown or hidden, while the id list only
        // grows.
        offerInfo.SetContentVisible(visible);
    }

    #endregion
}
