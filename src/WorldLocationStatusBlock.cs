/*
 * Picks one localized status line for a world location: its coordinates, ownership of a capital,
 * the state of the player's forces there, or who holds it. UpdateData runs on each UpdateControls.
 * It first resets the not-captured flag and then takes the first case that matches, in order: no
 * location data, a capital, a march in the Died direction, and finally the location's owner.
 */
using System;
using EZData;

public class WorldLocationStatusBlock : DialogControl
{
    public WorldLocationStatusBlock() : base("World/LocationStatusBlock")
	{
		
	}

	#region Data
	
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

	private readonly Property<bool> _privateNotCapturedVisibilityProperty = new Property<bool>();
	public Property<bool> NotCapturedVisibilityProperty
	{
		get
		{
			return _privateNotCapturedVisibilityProperty;
		}
	}
	public bool NotCapturedVisibility
	{
		get
		{
            return NotCapturedVisibilityProperty.GetValue();
        }
        set
		{
			NotCapturedVisibilityProperty.SetValue(value);
		}
	}
	
	#endregion

	#region Overrides

	protected override void UpdateControls()
    {
        base.UpdateControls();

        UpdateData();
    }

    #endregion

    private void UpdateData()
    {
        // The flag is reset first, so it is true only when this pass reaches the not-captured
        // branch.
        NotCapturedVisibility = false;

        var locationData = Data.WorldLocation;

        // A point without location data shows only its coordinates.
        if (locationData.Data == null)
        {
            Text = Helper.CoordToUIString(locationData.Point, true);
            return;
        }
        if (locationData.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Capital)
        {
            // A capital is visible only when it is the player's own. The text is the same either
            // way.
            Visible = locationData.IsMyLocation;
            Text = Language.Locations_Dialog.ThisCityBelongsToYou;
            return;
        }

        // A march in the Died direction for this point and city switches to the wording about the
        // player's forces.
        var marchByPoint = DataHelper.GetMarchByPoint(locationData.Data.Point, Data.CityId, Braredex.Vikings.Server.API.MarchDirection.Died);
        if (marchByPoint != null)
        {
            if (CoreBase.Game.KingdomManager.IsMyResourceLocation(locationData, Data.CityId))
            {
                Text = Language.Locations_Dialog.YourForcesAreInLocation;
            }
            else
            {
                var attackMarch = DataHelper.GetMarchByPoint(locationData.Data.Point, Data.CityId, Braredex.Vikings.Server.API.MarchDirection.ToLocation);
                var helpMarch = DataHelper.GetMarchByPoint(locationData.Data.Point, Data.CityId, Braredex.Vikings.Server.API.MarchDirection.ToPlayerCityHelp);

                // An outgoing attack march or help march means the forces are attacking; otherwise
                // they are described as leaving.
                if (attackMarch != null || helpMarch != null)
                {
                    Text = Language.Locations_Dialog.YourForcesAreAttackingLocation;
                }
                else
                {
                    Text = Language.Locations_Dialog.YourForcesAreLeavingLocation;
                }
            }
        }
        else
        {
            // A null owner means nobody holds the location, and only this case shows the
            // not-captured marker.
            if (locationData.Data.User == null)
            {
                Text = Language.Locations_Dialog.LocationNotCaptured;
                NotCapturedVisibility = true;
            }
            else if (locationData.IsMyLocation)
            {
                Text = Language.Locations_Dialog.YourForcesAreInLocation;
            }
            else if (IsMyAllianceMember())
            {
                Text = Language.Locations_Dialog.LocationCapturedByYourClansman;
            }
            else
            {
                Text = Language.Locations_Dialog.LocationCapturedByAnotherPlayer;
            }
        }
    }

    /// <summary>
    /// Returns true only when the local user and the location's owner both have an alliance and the
    /// alliance ids are equal. The caller has already checked that the owner is not null.
    /// </summary>
    private bool IsMyAllianceMember()
    {
        bool result = false;

        var locationData = Data.WorldLocation;

        if (CoreBase.Game.User.Alliance != null)
        {
            if (locationData.Data.User.Alliance == null)
            {
                result = false;
            }
            else
            {
                result = CoreBase.Game.User.Alliance.Id == locationData.Data.User.Alliance.Id;
            }
        }
        else
        {
            result = false;
        }

        return result;
    }
}
