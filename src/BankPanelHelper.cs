using Braredex.Vikings.Server.API;
using System.Collections;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Controller for bank panel
/// </summary>
public class BankPanelHelper : Control
{
    #region Properties
    /// <summary>
    /// Backing field for IsAnyProposalProperty
    /// </summary>
    private readonly EZData.Property<bool> _privateIsAnyProposalProperty = new EZData.Property<bool>();

    /// <summary>
    /// Backing field for ProposalStateProperty
    /// </summary>
    private readonly EZData.Property<int> _privateProposalStateProperty = new EZData.Property<int>();

    /// <summary>
    /// Backing field for RemainingTimeProperty
    /// </summary>
    private readonly EZData.Property<string> _privateRemainingTimeProperty = new EZData.Property<string>();

    /// <summary>
    /// Backing field for ButtonVisibleProperty
    /// </summary>
    private readonly EZData.Property<bool> _privateButtonVisibleProperty = new EZData.Property<bool>();

    /// <summary>
    /// Backing field for ClickEffectEnabledProperty
    /// </summary>
    private readonly EZData.Property<bool> _privateClickEffectEnabledProperty = new EZData.Property<bool>();

    /// <summary>
    /// Gets the IsAnyProposalProperty property: Is proposal exists.
    /// </summary>
    public EZData.Property<bool> IsAnyProposalProperty
    {
        get { return _privateIsAnyProposalProperty; }
    }

    /// <summary>
    /// Gets or sets the IsAnyProposal property: Is proposal exists.
    /// </summary>
    public bool IsAnyProposal
    {
        get { return IsAnyProposalProperty.GetValue(); }
        set { IsAnyProposalProperty.SetValue(value); }
    }

    /// <summary>
    /// Gets the ProposalStateProperty property: Proposal state.
    /// </summary>
    public EZData.Property<int> ProposalStateProperty
    {
        get { return _privateProposalStateProperty; }
    }

    /// <summary>
    /// Gets or sets the ProposalState property: Proposal state.
    /// </summary>
    public int ProposalState
    {
        get { return ProposalStateProperty.GetValue(); }
        set { ProposalStateProperty.SetValue(value); }
    }

    /// <summary>
    /// Gets the RemainingTimeProperty property: Remaining time.
    /// </summary>
    public EZData.Property<string> RemainingTimeProperty
    {
        get { return _privateRemainingTimeProperty; }
    }

    /// <summary>
    /// Gets or sets the RemainingTime property: Remaining time.
    /// </summary>
    public string RemainingTime
    {
        get { return RemainingTimeProperty.GetValue(); }
        set { RemainingTimeProperty.SetValue(value); }
    }

    /// <summary>
    /// Gets the ButtonVisibleProperty property: Is button visible.
    /// </summary>
    public EZData.Property<bool> ButtonVisibleProperty
    {
        get { return _privateButtonVisibleProperty; }
    }

    /// <summary>
    /// Gets or sets the ButtonVisible property: Is button visible.
    /// </summary>
    public bool ButtonVisible
    {
        get { return ButtonVisibleProperty.GetValue(); }
        set { ButtonVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// Gets the ClickEffectEnabledProperty property: Is effect button visible.
    /// </summary>
    public EZData.Property<bool> ClickEffectEnabledProperty
    {
        get { return _privateClickEffectEnabledProperty; }
    }

    /// <summary>
    /// Gets or sets the ClickEffectEnabled property: Is effect button visible.
    /// </summary>
    public bool ClickEffectEnabled
    {
        get { return ClickEffectEnabledProperty.GetValue(); }
        set { ClickEffectEnabledProperty.SetValue(value); }
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Shows preferred product
    /// </summary>
    public void ShowPreferedProduct()
    {
        // While prices are still loading, an automatic open retries every 3 frames; a manual call
        // does not wait.
        if (!InAppBilling.instance.PriceLoaded && _isAutoOpen)
        {
            Helper.WaitFrame(3, ShowPreferedProduct);
            return;
        }
        
        // The dialog is deferred, retrying every 3 frames, for as long as a tutorial is active.
        if (TutorialManager.Instance.IsTutorialActive)
        {
            Helper.WaitFrame(3, ShowPreferedProduct);
            return;  
        }

        // The trigger type is taken from _isAutoOpen before the flag is cleared, so only the first
        // display counts as automatic.
        BillingStatistics.DepositTriggerEvent(_isAutoOpen ? TriggerType.ProposalDepositTriggerDisplayed : TriggerType.ProposalDepositTriggerClick);
        _isAutoOpen = false;
        PanelData args = new PanelData();
        args.Set("caption", Language.Bank_Dialog.Connected_Win_Name_Items);
        args.Set("proposal", _prefered);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<BankFullPresentsListDialog>(), args);
        SoundManager.Instance.PlaySoundByName("share", string.Empty);
    }

    /// <summary>
    /// Shows preferred product when button is clicked
    /// </summary>
    public void ShowPreferedProductClick()
    {
        BillingStatistics.DepositTriggerEvent(_isAutoOpen ? TriggerType.ProposalDepositTriggerDisplayed : TriggerType.ProposalDepositTriggerClick);
        _isAutoOpen = false;

        // The click path recomputes the preferred offer first, so the dialog shows the current
        // first proposal.
        DetectPreferedProduct();

        PanelData args = new PanelData();
        args.Set("caption", Language.Bank_Dialog.Connected_Win_Name_Items);
        args.Set("proposal", _prefered);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<BankFullPresentsListDialog>(), args);
        SoundManager.Instance.PlaySoundByName("share", string.Empty);
    }

    /// <summary>
    /// Shows bank window without regular simple offer
    /// </summary>
    public void ShowBankWindowWithoutRegular()
    {
        PanelManager.OpenBank(0, true);
    }

    /// <summary>
    /// Shows bank window without regular simple offer
    /// </summary>
    public void ShowBankWindowWithoutRegularSpecial()
    {
        PanelManager.OpenBankWithoutTrigger(0, true);
    }
    /// <summary>
    /// Press start click.
    /// </summary>
    public void PressStart()
    {
        ClickEffectEnabled = true;
    }

    /// <summary>
    /// Press end click.
    /// </summary>
    public void PressEnd()
    {
        ClickEffectEnabled = false;
    }

    #endregion

    #region Overriden methods

    public override void Init()
    {
        base.Init();

        CoreBase.Game.GameStarted += GameIsStartedHandler;
        CoreBase.Game.GameStopped += GameStoppedHandler;

        // The timer coroutine runs on PanelManager's instance because this control is not itself a
        // MonoBehaviour.
        PanelManager.Instance.StartCoroutine(UpdateCoroutine());
    }

    /// <summary>
    /// Updates the visible state.
    /// </summary>
    public void UpdateVisibleState()
    {
        var isEnabled = !CoreBase.Game.BuildingManager.IsBuildingMode
            && ViewSwitcher.Instance.CurrentViewType == GUILocationType.City
            && CoreBase.Game.IsStarted;

        // The button needs city view, no building mode, a started game and a preferred offer
        // (ProposalState above 0).
        ButtonVisible = isEnabled && ProposalState > 0;

        Ngui.gui.Common.UpdateRightTopButtons();
    }

    /// <summary>
    /// Set _prefered to appropriate item. 
    /// Set ProposalState property to apropriate status.
    /// </summary>
    private void DetectPreferedProduct()
    {
        // The preferred offer is always the first proposal in the user's list.
        _prefered = CoreBase.Game.User.Proposals.Count > 0 ? CoreBase.Game.User.Proposals[0] : null;
        if (_prefered != null)
            CoreBase.LogVerbose(
                "BankPanelHelper.Prefered: pid={3}, productId={4}, type={0}, money={1}, additionalMoney={2}, remainingTime={5}",
                _prefered.Type, _prefered.Money, _prefered.AdditionalMoney, _prefered.ProposalId, _prefered.ProductId,
                _prefered.RemainingTime);
        else
            CoreBase.LogVerbose("BankPanelHelper.Prefered: No prefered");

        // State 3 covers both trigger types, 2 is special, 1 is package, and 0 means no offer or
        // any other type.
        if (_prefered == null)
            ProposalState = 0;
        else if (_prefered.Type == ProposalType.TriggerOffer)
            ProposalState = 3;
        else if (_prefered.Type == ProposalType.EventTriggerOffer)
            ProposalState = 3;
        else if (_prefered.Type == ProposalType.SpecialOffer)
            ProposalState = 2;
        else if (_prefered.Type == ProposalType.PackageOffer)
            ProposalState = 1;
        else
            ProposalState = 0;

        Ngui.gui.Common.PackageOffer.SetActive(ProposalState == 1);
        Ngui.gui.Common.SpecialOffer.SetActive(ProposalState == 2);
        Ngui.gui.Common.EventTriggerOffer.SetActive(ProposalState == 3);
        Ngui.gui.Common.TriggerOffer.SetActive(ProposalState == 3);
        if (ProposalState == 0)
        {
            RemainingTime = string.Empty;
        }

        // IsAnyProposal is true whenever a recognised offer is found.
        IsAnyProposal = ProposalState > 0;
        UpdateVisibleState();
    }

    /// <summary>
    /// Initializes proposal, that must be showed automatically.
    /// </summary>
    private void InitializeProposalShowing()
    {
        // The handler is removed first so that repeated calls never subscribe it twice.
        PanelManager.Instance.PanelAllClosed -= PanelAllClosedHandler;
        if (_prefered != null && 
            (_prefered.Type == ProposalType.EventTriggerOffer || _prefered.Type == ProposalType.TriggerOffer) && 
            !_prevTriggerOfferId.Equals(_prefered.ProductId))
        {
            if (PanelManager.Instance.PanelCount == 0)
            {
                _prevTriggerOfferId = _prefered.ProductId;
                _isAutoOpen = true;

                ShowPreferedProduct();
            }
            else
            {
                // If panels are open, the pop-up waits until all of them are closed.
                PanelManager.Instance.PanelAllClosed += PanelAllClosedHandler;
            }
        }
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Starts initializaton process, detects 
    /// </summary>
    private void GameIsStartedHandler()
    {
        DetectPreferedProduct();

        // Bank events are subscribed only after the city loads, in CityLoadedHandler.
        CityView_v2.Instance.CityLoaded += CityLoadedHandler;
    }

    /// <summary>
    /// Clean up control
    /// </summary>
    private void GameStoppedHandler()
    {
        CityView_v2.Instance.CityLoaded -= CityLoadedHandler;
        CoreBase.Game.BankManager.Changed -= BankChangedHandler;
        CoreBase.Game.BankManager.ShowProposal -= ShowProposalHandler;
        PanelManager.Instance.PanelAllClosed -= PanelAllClosedHandler;
    }

    /// <summary>
    /// Shows prefered product, if it's need
    /// </summary>
    private void CityLoadedHandler()
    {
        // This is a one-shot handler that unsubscribes itself, and it is re-added on each game
        // start.
        CityView_v2.Instance.CityLoaded -= CityLoadedHandler;

        DetectPreferedProduct();
        if (_prefered != null)
        {
            if (_prefered.Type == ProposalType.TriggerOffer)
            {
                // Only a TriggerOffer is marked as seen at city load; an EventTriggerOffer can
                // still pop up later through ShowProposal.
                _prevTriggerOfferId = _prefered.ProductId;
            }

            // The pop-up at city load requires a finished forced tutorial and no open panels.
            if (TutorialManager.Instance.ForceTutorialFinished && (PanelManager.Instance.PanelCount == 0))
            {
                _isAutoOpen = true;
                ShowPreferedProduct();
            }
        }

        CoreBase.Game.BankManager.Changed += BankChangedHandler;
        CoreBase.Game.BankManager.ShowProposal += ShowProposalHandler;
    }

    private void PanelAllClosedHandler()
    {
        // The conditions are checked again because the preferred offer may have changed, or a
        // panel may have opened, since the handler was subscribed.
        if ((_prefered != null) && (_prefered.Type == ProposalType.EventTriggerOffer || _prefered.Type == ProposalType.TriggerOffer) &&
            (!_prevTriggerOfferId.Equals(_prefered.ProductId)) &&
            (PanelManager.Instance.PanelCount == 0))
        {
            _prevTriggerOfferId = _prefered.ProductId;

            PanelManager.Instance.PanelAllClosed -= PanelAllClosedHandler;
            _isAutoOpen = true;

            ShowPreferedProduct();
        }
    }

    /// <summary>
    /// Shows prefered product, if it's need
    /// </summary>
    private void BankChangedHandler()
    {
        DetectPreferedProduct();

        // Event trigger offers are not auto-shown on bank changes; they are shown through
        // ShowProposalHandler.
        if (_prefered != null && _prefered.Type != ProposalType.EventTriggerOffer)
        {
            InitializeProposalShowing();
        }
    }

    /// <summary>
    /// Shows prefered product, if it's need
    /// </summary>
    private void ShowProposalHandler(ProposalData proposalData)
    {
        _prefered = proposalData;
        InitializeProposalShowing();
    }

    /// <summary>
    /// Updates remaining time of the current proposal every second.
    /// </summary>
    private IEnumerator UpdateCoroutine()
    {
        do
        {
            yield return new UnityEngine.WaitForSeconds(1f);
            if (_prefered == null || ProposalState == 0)
                continue;

            // The timer text is refreshed once a second and left unchanged while there is no
            // offer.
            RemainingTime = Helper.SecondsToString(_prefered.RemainingTime, " ");
        } while (true);
// ReSharper disable once FunctionNeverReturns
    }

    #endregion

    #region Private fields

    /// <summary>
    /// Current proposal
    /// </summary>
    private ProposalData _prefered;

    /// <summary>
    /// Is dialog window auto open by timer
    /// </summary>
    private bool _isAutoOpen;

    private string _prevTriggerOfferId = string.Empty;
    #endregion
}
