/*
 * Content of the start-time dialog. CreateControls builds one tile per AssaultTimers key and marks
 * the remembered or default selection. Tile clicks move the selection and save it under tabIndex
 * in Data. AssaultClick writes the chosen index under startTime and, when the current city has
 * units for an assault march, opens the send panel with the same Data, which reads startTime back
 * to show the timer.
 */
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API;

internal class SelectAssaultStartTimeContent : DynamicControl
{

    #region Properties

    public Property<string> descriptionProperty { get { return _privatedescriptionProperty; } }
    public string description { get { return descriptionProperty.GetValue(); } set { descriptionProperty.SetValue(value); } }
    private readonly Property<string> _privatedescriptionProperty = new Property<string>();
    public Property<string> CancelTextProperty { get { return _privateCancelTextProperty; } }
    public string CancelText { get { return CancelTextProperty.GetValue(); } set { CancelTextProperty.SetValue(value); } }
    private readonly Property<string> _privateCancelTextProperty = new Property<string>();
    public Property<string> StartTextProperty { get { return _privateStartTextProperty; } }
    public string StartText { get { return StartTextProperty.GetValue(); } set { StartTextProperty.SetValue(value); } }
    private readonly Property<string> _privateStartTextProperty = new Property<string>();
    #endregion

    public SelectAssaultStartTimeContent()
        : base("Assault/SelectAssaultStartTimeDialog")
    {
    }


    #region Overrides of DynamicControl

    public override Transform ContentTransform
    {
        get
        {
            // Transform.Find returns null when the instance has no TilesContainer child.
            return Instance.transform.Find("TilesContainer");
        }
    }

    #endregion

    #region Handlers

    public void AssaultClick()
    {
        // Stored before the unit check, so startTime is set even when the alert is shown instead.
        Data.Set("startTime", _currentTimeIndex);

        // With no assault units in the current city, an alert appears and the send panel is not
        // opened.
        if (!DataHelper.HasUnits(MarchType.Assault, CoreBase.Game.User.CurrentCityId))
        {
            PanelManager.OpenAlertDialog(
                Language.Common.Capture,
                Language.Message.NoAvailableForces,
                PanelManager.Back,
                Language.Common.Close);

            return;
        }

        SoundManager.Instance.PlaySoundByName("storming_begin");
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldSendAssaultPanel>(), Data);
    }

    public void CancelClick()
    {
        PanelManager.Back();
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    #endregion

    #region Overrides of DynamicControl

    protected override void CreateControls()
    {
        base.CreateControls();

        SoundManager.Instance.PlaySoundByName("storming_start", string.Empty);

        description = Language.Locations_Dialog.ChooseTimeTillBeginningOfJointOnslaughtOfTargetWithinAllForcesUnitedUnderYourBanners;
        StartText = Language.Common.Select;
        CancelText = Language.Common.Cancel;

        // Falls back to index 1. If AssaultTimers has no key 1, no tile starts active.
        _currentTimeIndex = Data.Contain("tabIndex") ? Data.Get<int>("tabIndex") : 1;

        _tiles = new System.Collections.Generic.List<AssaultStartTimeItem>();

        foreach (var pair in CoreBase.Game.Dictionary.AssaultTimers)
        {
            var tile = IoCSetup.Resolve<AssaultStartTimeItem>(pair.Key, pair.Key == _currentTimeIndex);
            tile.OnClickEvent += OnItemClickHandler;
            AddChild(tile);
            _tiles.Add(tile);
        }
    }

    /// <summary>
    /// Only the clicked tile becomes active. Saving tabIndex lets rebuilt content reselect it,
    /// because CreateControls reads that key.
    /// </summary>
    private void OnItemClickHandler(int timeindex)
    {
        foreach (var item in _tiles)
        {
            item.SetIsActive(item.TimeIndex == timeindex);
        }

        _currentTimeIndex = timeindex;
        Data.Set("tabIndex", _currentTimeIndex);
    }
    #endregion

    private System.Collections.Generic.List<AssaultStartTimeItem> _tiles;
    private int _currentTimeIndex;
}
