using Braredex.Vikings.Server.API;

/// <summary>
/// Presents proposals in details.
/// </summary>
public class BankOfferInDetail : BankOffer
{
    public BankOfferInDetail(ProposalData proposalData, Point preferableSize, string prefabName,
        HintControl hint = null)
        : base(proposalData, prefabName, hint)
    {
        // The size is fixed by the caller and is not measured from content.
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

    #endregion

    /// <summary>
    /// Method is called when control is initializated.
    /// </summary>
    public override void Initialize()
    {
        // Images load only after base initialization, because base.Initialize builds the controls
        // they bind to.
        base.Initialize();

        LoadImages();
    }

    /// <summary>
    /// Initializes controls for presing of presents.
    /// </summary>
    protected override void InitOfferPresents()
    {
        // A proposal with no presents shows a warning message instead of an empty scroll.
        if (_proposalData.Presents.Count <= 0)
        {
            InitWarningMessage();
            return;
        }

        var scroll = AddChild<Scroll>();
        scroll.ScrollBarXOffset = 16;

        if (_proposalData.AdditionalMoney > 0)
        {
            // The additional gold block goes into the scroll first, so it sits above the present
            // items.
            scroll.AddChild(IoCSetup.Resolve<BankAdditionalGoldBlock>(_proposalData.AdditionalMoney));
        }

        var dataList = _proposalData.Presents.List;
        for (int i = 0; i < dataList.Count; i++)
            scroll.AddChild(IoCSetup.Resolve<BankBonusItem>(dataList[i], true));
    }
}
