/*
 * Builds an information dialog for a world location taken from the "location" key of the dialog's
 * data. The caption and body depend on the location. Special revenge locations get a name looked
 * up by location type. Kingdoms-war mines and revenge locations get an elapsed-time block plus
 * their own info block. Anything else, including missing data, shows a generic text block. Each
 * child is added both to the control tree and to the compact layout.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using UnityEngine;

public class InfoDialog : CompactDialog
{
    public InfoDialog()
      : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Stays null when the dialog has no Data, which sends it to the gold-mine caption and the
        // generic text content.
        LocationData data = (LocationData) null;
        if (this.Data != null)
            data = this.Data.Get<LocationData>("location");
        // The location type, cast to int, indexes the kingdoms-war name table.
        if (DataHelper.IsSpecialRevengeLocation(data))
            this.AddCompactControl((DynamicControl) this.AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.KingdomsWar.LocationName[(int) data.Type].Value, (string) null, 0), -1));
        else
            this.AddCompactControl((DynamicControl) this.AddChild<DialogCaptionControl>(new DialogCaptionControl((string) Language.Locations_Dialog.InfoGoldMine_TextCaption, (string) null, 0), -1));
        // Everything below the caption goes inside this modal background.
        ModalBackground child = this.AddChild<ModalBackground>(new ModalBackground(), -1);
        this.AddCompactControl((DynamicControl) child.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7), -1));
        // Both conditions can hold at once, so a location that is a kingdoms-war mine and a
        // special revenge location gets both info blocks after the shared timer.
        if (data != null && (data.Type == LocationType.MineKingdomsWar || DataHelper.IsSpecialRevengeLocation(data)))
        {
            // The timer control is resolved through IoC with the location data as its argument.
            this.AddCompactControl((DynamicControl) child.AddChild<WorldGoldMineTimeEllapsedControl>(IoCSetup.Resolve<WorldGoldMineTimeEllapsedControl>(data), -1));
            this.AddSmallSpacing((DynamicControl) child);
            if (data.Type == LocationType.MineKingdomsWar)
                this.AddCompactControl((DynamicControl) child.AddChild<WorldGoldMineKvKInfoBlock>(new WorldGoldMineKvKInfoBlock(), -1));
            if (DataHelper.IsSpecialRevengeLocation(data))
                this.AddCompactControl((DynamicControl) child.AddChild<WorldMineKvKRevengeInfoBlock>(IoCSetup.Resolve<WorldMineKvKRevengeInfoBlock>(new object[0]), -1));
        }
        else
            this.AddCompactControl((DynamicControl) child.AddChild<TextInfoContent>(IoCSetup.Resolve<TextInfoContent>(new object[0]), -1));
        this.AddBottomSpacing((DynamicControl) child);
    }

    /// <summary>
    /// Virtual, so subclasses can change the 7-unit gap between the timer and the info blocks.
    /// </summary>
    protected virtual void AddSmallSpacing(DynamicControl bg)
    {
        this.AddCompactControl((DynamicControl) bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7), -1));
    }

    protected virtual void AddBottomSpacing(DynamicControl layout)
    {
        // Ends the background with a 20-unit bottom spacer; virtual for subclasses.
        this.AddCompactControl((DynamicControl) layout.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(20), -1));
    }
}
