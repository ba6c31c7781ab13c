/*
 * Shows one proposal as a scrolling detail view built from a BankOfferDetailInfoControl. When the
 * view is cleaned without a buy or a Back press, it sends the bank-window close statistic. That
 * statistic uses the refresh clicks, sorted offers and visible offers that the bank panel stored
 * in the shared Data.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;

/// <summary>
/// Presents proposals in details.
/// </summary>
public class BankOfferInDetailExtended : BankOffer
{
    /// <summary>
    /// Set only by Back. Together with the _buyIsPressed flag, it stops Clean from sending the
    /// close statistic.
    /// </summary>
    private bool _isBackPressed;

    public BankOfferInDetailExtended(ProposalData proposalData, Point preferableSize, string prefabName,
        HintControl hint = null)
        : base(proposalData, prefabName, hint)
    {
        _preferableSize = preferableSize;
    }

    #region Properties

    private Point _preferableSize { get; set; }

    /// <summary>
    /// Gets preferable sie of control.
    /// </summary>
    public override Point PreferableSize
    {
        get { return _preferableSize; }
    }

    public void Back()
    {
        _isBackPressed = true;
    }

    public override void Clean()
    {
        if (!_buyIsPressed && !_isBackPressed)
        {
            int refreshClicksCount = Data.Get<int>("refreshClicksCount");
            var sortedOffers = Data.Get<List<ProposalData>>("sortedOffers") ?? new List<ProposalData>();
            var visibleOffers = Data.Get<List<int>>("visibleOffers") ?? new List<int>();

            // When no offer list was recorded, for example when this view opened without the bank
            // list, this proposal alone is reported as both sorted and visible.
            if (visibleOffers.Count == 0 && sortedOffers.Count == 0)
            {
                sortedOffers.Add(_proposalData);
                visibleOffers.Add(_proposalData.ProposalId);
            }

            BillingStatistics.BankWindowCloseEvent(refreshClicksCount, CoreBase.Game.BankManager.InitOffersArray(visibleOffers, sortedOffers));
        }
        base.Clean();
    }

    #endregion

    public void GetClick()
    {
        CoreBase.Server.Bank.FreeOfferTransaction(_proposalData.ProposalId);
    }

    /// <summary>
    /// Initializes controls for presing of presents.
    /// </summary>
    protected override void InitOfferPresents()
    {
        var scroll = AddChild<Scroll>();
        scroll.AddChild(IoCSetup.Resolve<BankOfferDetailInfoControl>(_proposalData));
    }
}
