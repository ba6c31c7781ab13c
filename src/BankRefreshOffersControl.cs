using System;

/// <summary>
/// Control for refreshing bank offers. Have to be shown at the top of offers list.
/// </summary>
public class BankRefreshOffersControl : DynamicControl
{
    #region Fields
    /// <summary>
    /// Refresh clicks count
    /// </summary>
    private int _refreshClicksCount;
    #endregion

    #region Bindings

    /// <summary>
    /// Backing field for CaptionProperty
    /// </summary>
    private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();

    /// <summary>
    /// Backing field for TimerTextProperty
    /// </summary>
    private readonly EZData.Property<string> _privateTimerTextProperty = new EZData.Property<string>();

    /// <summary>
    /// Backing field for CanRefreshProperty
    /// </summary>
    private readonly EZData.Property<bool> _privateCanRefreshProperty = new EZData.Property<bool>();

    /// <summary>
    /// Gets the CaptionProperty property: Caption text, explaining time left before update.
    /// </summary>
    public EZData.Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    /// <summary>
    /// Gets or sets the Caption property: Caption text, explaining time left before update.
    /// </summary>
    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    /// <summary>
    /// Gets the TimerTextProperty property: Text of timer, showing time left before update.
    /// </summary>
    public EZData.Property<string> TimerTextProperty
    {
        get { return _privateTimerTextProperty; }
    }

    /// <summary>
    /// Gets or sets the TimerText property: Text of timer, showing time left before update.
    /// </summary>
    public string TimerText
    {
        get { return TimerTextProperty.GetValue(); }
        set { TimerTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Gets the CanRefreshProperty property: Returns true if new bank offers can be displayed.
    /// </summary>
    public EZData.Property<bool> CanRefreshProperty
    {
        get { return _privateCanRefreshProperty; }
    }

    /// <summary>
    /// Gets or sets the CanRefresh property: Returns true if new bank offers can be displayed.
    /// </summary>
    public bool CanRefresh
    {
        get { return CanRefreshProperty.GetValue(); }
        set { CanRefreshProperty.SetValue(value); }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    public BankRefreshOffersControl() : base("BankPanel/BankRefreshOffersControl")
    {
        // ClickedEvent is static, so a click refreshes the bindings of every live refresh control,
        // not just the clicked one.
        ClickedEvent += UpdateBindings;
        UpdateBindings();
    }
    #endregion

    #region Overrides
    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        // Once refresh is available the bindings stop updating every frame, until a click resets
        // the cooldown.
        if (CanRefresh)
            return;

        UpdateBindings();
    }

    #endregion

    #region Private methods
    private void UpdateBindings()
    {
        // The time left is in whole seconds and goes negative once the refresh time has passed,
        // which enables the refresh.
        var timeToRefresh = (int)(CoreBase.Game.BankManager.NextOffersRefresh - DateTime.Now).TotalSeconds;
        CanRefresh = timeToRefresh <= 0;
        Caption = CanRefresh ? Language.Bank_Dialog.RefreshListForNewOffers : Language.Bank_Dialog.OfferListCanRefreshOver;
        TimerText = Helper.SecondsToStringWithout0MinSec(timeToRefresh, " ");
    }

    public override void Clean()
    {
        // Unsubscribing is required because the static event would otherwise keep this control
        // reachable after cleanup.
        ClickedEvent -= UpdateBindings;
        base.Clean();
    }
    #endregion

    #region OnClicked

    public void OnRefreshClicked()
    {
        // The count is stored in shared panel data so the close analytics can read it.
        _refreshClicksCount = Data.Get<int>("refreshClicksCount");
        _refreshClicksCount++;
        Data.Set("refreshClicksCount", _refreshClicksCount);

        SoundManager.Instance.PlaySoundByName("update_propositions", string.Empty);
        // The cooldown is set one second past TimeToRefreshAvailable before the refresh starts.
        CoreBase.Game.BankManager.NextOffersRefresh = DateTime.Now.AddSeconds(BankManager.TimeToRefreshAvailable + 1);
        CoreBase.Game.BankManager.RefreshOffers();
        FireClicked();
    }

    /// <summary>
    /// Clicked event.
    /// </summary>
    private static event EmptyHandler ClickedEvent;

    /// <summary>
    /// Fires the Clicked event event.
    /// </summary>
    private static void FireClicked()
    {
        if (ClickedEvent != null)
        {
            ClickedEvent();
        }
    }

    #endregion
}
