/*
 * A list row for one reinforcement, built from a ReinforceData. CreateControls fills bindable
 * properties (location name, avatar, coordinates and surviving unit count) and subscribes to the
 * march manager's ReinforceChanged event. Press handlers toggle the click-effect flag, a details
 * click raises Clicked with the data, and a location click moves the kingdom map to the
 * reinforcing user's location. The event handler refreshes the count on an update and tears the
 * row down on a removal. Clean unsubscribes, so a row stays attached to the event from
 * CreateControls until it is cleaned.
 */
using System.Collections.Generic;
using Data;
using EZData;
using UnityEngine;

public class CommandCenterGarrisonReinforceItem : DynamicControl
{
	/// <summary>
	/// Raised only by DetailsClick, with this row's data; while it is null a details click does
	/// nothing.
	/// </summary>
	public ParameterHandler<ReinforceData> Clicked;

	private readonly ReinforceData _data;

	private readonly Property<string> _privateLocationNameProperty = new Property<string>();

	private readonly Property<string> _privatePositionProperty = new Property<string>();

	private readonly Property<int> _privatePositionXProperty = new Property<int>();

	private readonly Property<int> _privatePositionYProperty = new Property<int>();

	private readonly Property<string> _privateUnitCountProperty = new Property<string>();

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

	private readonly Property<Texture2D> _privateAvatarImageProperty = new Property<Texture2D>();

	private readonly Property<string> _privateCoordsLabelProperty = new Property<string>();

	public Property<string> LocationNameProperty
	{
		get
		{
			return _privateLocationNameProperty;
		}
	}

	public string LocationName
	{
		get
		{
			return LocationNameProperty.GetValue();
		}
		set
		{
			LocationNameProperty.SetValue(value);
		}
	}

	public Property<string> PositionProperty
	{
		get
		{
			return _privatePositionProperty;
		}
	}

	/// <summary>
	/// Write-only: it stores Helper.CoordToUIString's text of the point in PositionProperty and
	/// also copies X and Y into their own int properties, so bindings can use the text or either
	/// number.
	/// </summary>
	public Point Position
	{
		set
		{
			PositionProperty.SetValue(Helper.CoordToUIString(value, true));
			PositionX = value.X;
			PositionY = value.Y;
		}
	}

	public Property<int> PositionXProperty
	{
		get
		{
			return _privatePositionXProperty;
		}
	}

	public int PositionX
	{
		get
		{
			return PositionXProperty.GetValue();
		}
		set
		{
			PositionXProperty.SetValue(value);
		}
	}

	public Property<int> PositionYProperty
	{
		get
		{
			return _privatePositionYProperty;
		}
	}

	public int PositionY
	{
		get
		{
			return PositionYProperty.GetValue();
		}
		set
		{
			PositionYProperty.SetValue(value);
		}
	}

	public Property<string> UnitCountProperty
	{
		get
		{
			return _privateUnitCountProperty;
		}
	}

	public string UnitCount
	{
		get
		{
			return UnitCountProperty.GetValue();
		}
		set
		{
			UnitCountProperty.SetValue(value);
		}
	}

	public Property<bool> ClickEffectEnableProperty
	{
		get
		{
			return _privateClickEffectEnableProperty;
		}
	}

	public bool ClickEffectEnable
	{
		get
		{
			return ClickEffectEnableProperty.GetValue();
		}
		set
		{
			ClickEffectEnableProperty.SetValue(value);
		}
	}

	public Property<Texture2D> AvatarImageProperty
	{
		get
		{
			return _privateAvatarImageProperty;
		}
	}

	public Texture2D AvatarImage
	{
		get
		{
			return AvatarImageProperty.GetValue();
		}
		set
		{
			AvatarImageProperty.SetValue(value);
		}
	}

	public Property<string> CoordsLabelProperty
	{
		get
		{
			return _privateCoordsLabelProperty;
		}
	}

	public string CoordsLabel
	{
		get
		{
			return CoordsLabelProperty.GetValue();
		}
		set
		{
			CoordsLabelProperty.SetValue(value);
		}
	}

	public CommandCenterGarrisonReinforceItem(ReinforceData data)
		: base("BuildingsPanel/CommandCenter/Garrisons/ReinforceItem")
	{
		// _data is kept for the row's whole life; every label, the location click and the change
		// handler read from it.
		_data = data;
	}

	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	public void DetailsClick()
	{
		if (Clicked != null)
		{
			Clicked(_data);
		}
	}

	public void LocationClick()
	{
		// Navigates to the reinforcing user's location point, not to the city that holds the
		// garrison.
		CoreBase.Game.KingdomManager.NavigateToLocation(_data.User.Location.Point, true, default(Vector2));
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Paired with the removal in Clean; a row that is never cleaned keeps receiving
		// ReinforceChanged.
		CoreBase.Game.MarchManager.ReinforceChanged += ReinforceChangedHandler;
		LocationData location = _data.User.Location;
		// A wonder shows a fixed localized name and the small icon of the wonder for the
		// location's kingdom in place of the user's own name and avatar.
		if (location.IsWonder)
		{
			LocationName = Language.Locations.Name[10].Value;
			DictionaryInfo.Wonder wonderByKingdom = DataHelper.GetWonderByKingdom(location.KingdomId);
			SetImage(AvatarImageProperty, wonderByKingdom.EmailIconSmall, false);
		}
		else
		{
			LocationName = location.Name;
			Helper.LoadUserAvatar(_data.User, AvatarImageProperty);
		}
		// One assignment fills the coordinate text and both integer position properties.
		Position = location.Point;
		CoordsLabel = Language.Bookmarks_Dialog.Coordinates;
		UnitCount = Helper.FormatNumberWithSeparator(_data.SurvivedUnitCount, ",", false);
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.MarchManager.ReinforceChanged -= ReinforceChangedHandler;
	}

	private void ReinforceChangedHandler(UpdateTypes type, int cityId, List<string> list)
	{
		// Reacts only when Data is bound, the event's city matches it, and the key list contains
		// this reinforcement's key; events for other rows are ignored.
		if (base.Data != null && cityId == base.Data.CityId && list.Contains(_data.Key))
		{
			if (type == UpdateTypes.Update)
			{
				// Reads SurvivedUnitCount again from the same _data object, so the label changes
				// only if that object already holds the new value.
				UnitCount = Helper.FormatNumberWithSeparator(_data.SurvivedUnitCount, ",", false);
			}
			if (type == UpdateTypes.Remove)
			{
				// On removal the control after this row is cleaned first, then this row, whose own
				// Clean also drops the event subscription.
				DynamicControl nextSibling = NextSibling;
				if (nextSibling != null)
				{
					nextSibling.Clean();
				}
				Clean();
			}
		}
	}
}
