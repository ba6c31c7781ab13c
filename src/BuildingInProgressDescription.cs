/*
 * Binds a single description string to a store panel control. It is filled with one localized
 * message in CreateControls, after the base implementation runs, and this class does not change it
 * again.
 */
using EZData;
using UnityEngine;
using static Language;

public class BuildingInProgressDescription : DynamicControl
{
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    public BuildingInProgressDescription()
        : base("BuildingsStorePanel/Description")
    {
    }

    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }


    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    #region overrides
    protected override void CreateControls()
    {
        base.CreateControls();
        Description = Message.AtThisMomentThereAreAlreadyRunningProcessesYouCanPerformAnotherActionForGoldOrSpeedUpCurrentProcess;
    }
    #endregion
}
