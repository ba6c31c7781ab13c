/*
 * Drives the single capture, withdraw or cancel button for a world location. UpdateControls picks
 * the caption and visibility from the kingdom, the ownership and any march from this city to the
 * point. ButtonClick cancels a march already heading to or returning from the point, or else opens
 * the attack send-units panel after the march and unit checks. IsMarchAtPoint is the shared test
 * both use.
 */
using Data;
using Server;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class WorldGrabButtonBlock : OneButtonBlock
{
    public WorldGrabButtonBlock()
        : base(string.Empty)
    { }

    /// <summary>
    /// When a march is at the point, the first one found is cancelled, checking To, then Return,
    /// then Back, and the click ends there.
    /// </summary>
    public override void ButtonClick()
    {
        if (PanelManager.Instance.IsPanelOpening)
            return;
        var worldLocation = Data.WorldLocation;
        if (IsMarchAtPoint())
        {
            var march = DataHelper.GetMarchByPoint(worldLocation.Data.Point, Data.CityId, MarchDirection.To);
            if (march != null)
            { MarchManager.CancelMarch(march); return; }
            march = DataHelper.GetMarchByPoint(worldLocation.Data.Point, Data.CityId,
                                            MarchDirection.Return);
            if (march != null)
            { MarchManager.CancelMarch(march); return; }
            var marchReturn = DataHelper.GetMarchByPoint(worldLocation.Data.Point,
                                                     Data.CityId,
                                                     MarchDirection.Back);
            MarchManager.CancelMarch(marchReturn);
            return;
        }
        // CanSendMarch's second flag is true only when the location is not the player's own.
        if (!MarchManager.CanSendMarch(Data.CityId, !worldLocation.IsMyLocation, false))
            return;
        if (!DataHelper.HasUnits(MarchType.Attack, CoreBase.Game.User.CurrentCityId))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NoAvailableForces,
                                 () =>
                                     {
                                         SoundManager.Instance.PlaySoundByName("window_close"); 
                                         PanelManager.Back();
                                     }, Language.Common.Close);
            return;
        }
        // For the player's own location the click ends after the checks without opening a panel.
        if (worldLocation.IsMyLocation)
        {
            return;
        }
        SoundManager.Instance.PlaySoundByName("tap_grab"); 
        PanelManager.ShowWorldSendUnitsPanel(worldLocation, MarchType.Attack);
    }

    /// <summary>
    /// Outside the player's kingdom the button is hidden, and the block stays visible only for own
    /// or unowned locations.
    /// </summary>
    protected override void UpdateControls()
    {
        base.UpdateControls();
        var worldLocation = Data.WorldLocation;

        if (!worldLocation.IsMyKingdom)
        {
            // Если локация не моего королевства
            Text = Language.Common.Capture;
            ButtonVisible = false;
            Visible = worldLocation.IsMyLocation || !DataHelper.IsAnyPlayerOwnLocation(worldLocation);
        }
        else
        {
            //локация в моем королевстве
            var currMarch = DataHelper.GetMarchByPoint(worldLocation.Data.Point,
                                                   Data.CityId, MarchDirection.Back);
            // With a Back march, the caption becomes Cancel when a To or Return march also exists.
            // The block is hidden for an owned location, and otherwise shows Capture.
            if (currMarch != null)
            {
                if (IsMarchAtPoint())
                    Text = Language.Common.Cancel;
                else if (DataHelper.IsAnyPlayerOwnLocation(worldLocation))
                    Visible = false;
                else
                    Text = Language.Common.Capture;
            }
            else
            {
                // Without a Back march the caption is Withdraw for the player's own location and
                // Capture for an unowned one; an owned foreign location hides the block.
                Visible = worldLocation.IsMyLocation ||
                          !DataHelper.IsAnyPlayerOwnLocation(worldLocation);
                if (!Visible) return;
                Text = worldLocation.IsMyLocation ? Language.Common.Withdraw : Language.Common.Capture;
            }
        }
    }

    /// <summary>
    /// True when a march from this city is either heading to the point or returning from it.
    /// </summary>
    private bool IsMarchAtPoint()
    {
        var worldLocation = Data.WorldLocation;
        var marchBack = DataHelper.GetMarchByPoint(worldLocation.Data.Point, Data.CityId, MarchDirection.Return);
        var marchTo = DataHelper.GetMarchByPoint(worldLocation.Data.Point, Data.CityId, MarchDirection.To);
        return marchBack != null || marchTo != null;
    }
}
