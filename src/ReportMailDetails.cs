/*
 * Toggle control of a report block that switches extra details between shown and hidden and keeps
 * its caption in step with the expanded state. The two flags chosen at construction decide which
 * caption pair ToggleText uses, and the armyDetails flag also feeds the size controller.
 */
using EZData;
public class ReportMailDetails : ReportMailBattleBlock
{
    #region Properties

    private readonly bool _armyDetails;
    private readonly bool _isMonsterAttack;

    private readonly Property<bool> _privateIsExpandedProperty = new Property<bool>();
    public Property<bool> IsExpandedProperty
    {
        get
        {
            return _privateIsExpandedProperty;
        }
    }
    public bool IsExpanded
    {
        get
        {
            return IsExpandedProperty.GetValue();
        }
        set
        {
            IsExpandedProperty.SetValue(value);
            // Sets the default caption pair; ToggleDetails then overwrites it through ToggleText
            // with the pair for the current mode.
            Text = value ? Language.ReportsMoreDetailed_Dialogs.HideMoreDetailedInformation : Language.ReportsMoreDetailed_Dialogs.ShowMoreDetailedInformation;
        }
    }

    private readonly Property<string> _privateTextProperty = new Property<string>();
    public Property<string> TextProperty
    {
        get
        {
            return _privateTextProperty;
        }
    }
    public string Text
    {
        get
        {
            return TextProperty.GetValue();
        }
        set
        {
            TextProperty.SetValue(value);
        }
    }
    #endregion

    public ReportMailDetails(string prefab = "Details")
        : base(prefab)
    {
    }

    /// <summary>
    /// The flags are readonly, so the caption mode and the size parameter stay fixed for the
    /// control's life; in ToggleText the monster flag takes precedence over armyDetails.
    /// </summary>
    public ReportMailDetails(bool armyDetails = false, bool isMonsterAttack = false, string prefab = "Details")
        : base(prefab)
    {
        _armyDetails = armyDetails;
        _isMonsterAttack = isMonsterAttack;
    }

    public void ToggleDetails()
    {
        IsExpanded = !IsExpanded;
        ToggleText();

        // The click sound plays only when something listens to StateChanged, while Update runs in
        // either case.
        if (StateChanged != null)
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            StateChanged(IsExpanded);
        }

        Update();
    }

    public override Point PreferableSize
    {
        get
        {
            // Set before every size query so that the base calculation sees the flag.
            _preferableSizeController.SetParameter("armyDetails", _armyDetails);

            return base.PreferableSize;
        }
    }

    protected override void CreateControls()
    {
        // The caption is set after the base class builds the controls, so it starts with the text
        // for the current expanded state and mode.
        base.CreateControls();

        ToggleText();
    }

    private void ToggleText()
    {
        if (_isMonsterAttack)
            Text = IsExpanded ? Language.ReportsMoreDetailed_Dialogs.HideHeroBonus : Language.ReportsMoreDetailed_Dialogs.ShowHeroBonus;
        else if (_armyDetails)
            Text = IsExpanded ? Language.CommandCenter_MarchMoreDetailed_Screen.HideBonusesOfTroop : Language.CommandCenter_MarchMoreDetailed_Screen.ShowBonusesOfTroop;
        else
            Text = IsExpanded ? Language.ReportsMoreDetailed_Dialogs.HideMoreDetailedInformation : Language.ReportsMoreDetailed_Dialogs.ShowMoreDetailedInformation;
    }

    public event ParameterHandler<bool> StateChanged;
}
