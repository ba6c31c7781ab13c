/*
 * Confirmation content for starting an assault early. Building its controls creates an
 * AssaultStartChecker, and Clean disposes it. Each checker change runs CheckerChangeHandler, which
 * closes the panel, starts the assault, or rewrites the confirmation text.
 */
using EZData;

public class AssaultStartControl : DynamicControl
{
    #region Properties

    public EZData.Property<string> TextProperty { get { return _privateTextProperty; } }
    public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }
    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
    #endregion
    #region Constructors

    public AssaultStartControl(AssaultData assaultData)
        : base("Assault/AssaultStartControl")
    {
        _assaultData = assaultData;
    }

    
    #endregion
    #region Overrides of DynamicControl

    private readonly AssaultData _assaultData;
    private AssaultStartChecker _checker;

    protected override void CreateControls()
    {
        base.CreateControls();

        // The checker's constructor does not call Update, so the handler first runs when an event
        // arrives.
        _checker = new AssaultStartChecker(_assaultData, CheckerChangeHandler);
    }

    public override void Clean()
    {
        base.Clean();

        _checker.Dispose();
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Closes the panel when starting is no longer possible. Starts without asking when all slots
    /// are filled (for example 1000 of 1000). Otherwise shows the current and maximum counts.
    /// </summary>
    private void CheckerChangeHandler()
    {
        if (_checker.IsAttackStarted || !_checker.CanStart || _checker.AssaultDeleted)
        {
            CancelClick();
        }
        else if(_checker.CurrentUnitsInCity == _checker.AssaultData.MaxUnits)
        {
            StartClick();
        }
        else
        {
            UpdateText(_checker);
        }
    }

    protected virtual void UpdateText(AssaultStartChecker checker)
    {
        Text = string.Format(Language.OnslaughtMoreDetailed_Dialog.YouSureWantStartAssaultIncompleteDetachmentSoldiers, 
            ForamtNumber(checker.CurrentUnitsInCity), 
            ForamtNumber(checker.AssaultData.MaxUnits));
    }

    private static string ForamtNumber(double number)
    {
        return Helper.FormatNumberWithSeparator(number, ",", false);
    }

    public void StartClick()
    {
        // The panel closes even when Start sends nothing because CanStart is false.
        _checker.Start();
		PanelManager.Close(ParentPanel);
    }

    public void CancelClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close");
        PanelManager.Close(ParentPanel);
    }

    #endregion
}
