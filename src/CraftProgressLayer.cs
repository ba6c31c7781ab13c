/*
 * Shows one queued armor craft as a progress block, binding the armor's icon and name and tracking
 * remaining time and the share of time elapsed. Cancel, speedup and free-boost clicks become
 * server or panel calls keyed by the craft's key and the current city. The layer is first sized
 * from the size given at creation and later follows the parent's widget size.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using EZData;


public class CraftProgressLayer : ProgressBlock
{
    private readonly Data.CraftData _craftData;
    private readonly Point _parentSize;

    /// <summary>
    /// Bindable backing values for the icon and name; the wrapper properties below read and write
    /// them through GetValue and SetValue.
    /// </summary>
    private readonly Property<Texture2D> _privateArmorImageProperty = new Property<Texture2D>();
    public Property<Texture2D> ArmorImageProperty
    {
        get { return _privateArmorImageProperty; }
    }

    /// <summary>
    /// Иконка брони которая крафтится.
    /// </summary>
    public Texture2D ArmorImage
    {
        get { return ArmorImageProperty.GetValue(); }
        set { ArmorImageProperty.SetValue(value); }
    }

    private readonly Property<string> _privateArmorNameProperty = new Property<string>();
    public Property<string> ArmorNameProperty
    {
        get { return _privateArmorNameProperty; }
    }

    /// <summary>
    /// Название брони.
    /// </summary>
    public string ArmorName
    {
        get { return ArmorNameProperty.GetValue(); }
        set { ArmorNameProperty.SetValue(value); }
    }

    public CraftProgressLayer(Data.CraftData craftData, Point parentSize)
        : base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/CraftArmorProgress")
    {
        _craftData = craftData;
        _parentSize = parentSize;
        ExcludeFromLayout = true;
        // Icon and name are looked up by the craft's armor id, so that id must exist in both the
        // armor dictionary and the name table.
        SetImage(ArmorImageProperty, CoreBase.Game.Dictionary.Armors[_craftData.Id].IconURL, false);
        ArmorName = (string)Language.Armors.Armors_Name[craftData.Id];
    }
    protected Data.CraftData CraftData
    {
        get { return _craftData; }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Covers the parent's size, shifted left by half its width; CustomUpdateLayout repeats
        // this with the live parent widget once a parent exists.
        SetPositionAndRect(-_parentSize.X / 2, 0, _parentSize.X, _parentSize.Y);
    }
    protected override void UpdateProgressTime()
    {
        base.UpdateProgressTime();

        // Free boost turns on once the remaining time drops below the free speedup limit.
        FreeBoostEnabled = _craftData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();

        TimeSeconds = _craftData.RemainingTime;
        // Progress is elapsed time over total time.
        ScrollValue = (_craftData.TotalTime - _craftData.RemainingTime) / _craftData.TotalTime;
    }

    protected override void CustomUpdateLayout()
    {
        if (Parent == null)
            return;

        SetPositionAndRect(-Parent.UIWidget.width / 2, 0, Parent.UIWidget.width, Parent.UIWidget.height);
    }
    public override void CancelClick()
    {
        string yes = Language.Common.Yes;
        // Yes closes the dialog and sends the cancel request for this craft key; No plays the
        // close sound and only closes the dialog.
        PanelManager.OpenAlertDialog(PanelCaption, Language.Message.YouSureYouWantToCancelCreationOfItem, new Action(() =>
            {
                PanelManager.Back();
                CoreBase.Server.Craft.CancelCraft(CoreBase.Game.User.CurrentCityId, _craftData.Key);
            }), yes, new Action(() =>
            {
                SoundManager.Instance.PlaySoundByName("window_close", false, String.Empty);
                PanelManager.Back();
            }), Language.Common.Noo, false);
    }
    public void ArrowClick()
    {
        PanelManager.OpenCraftArmorPanel(CoreBase.Game.Dictionary.Armors[_craftData.Id], false);
    }
    public override void BoostClick()
    {
        PanelManager.CraftSpeedup(CoreBase.Game.User.CurrentCityId, _craftData.Key);
    }

    public override void FreeBoostClick()
    {
        base.FreeBoostClick();
        // Base handling runs first; completion is requested from the server only when craft data
        // exists and free acceleration is not disabled.
        if (_craftData == null || _craftData.FreeAccelerateDisabled())
            return;

        CoreBase.Server.Craft.CompleteCraft(CoreBase.Game.User.CurrentCityId, _craftData.Key);
    }
}
