/*
 * Drives a map button. The press callbacks toggle a click-effect flag. Click switches to the
 * Kingdoms location or, when already there, recenters on the player's current city.
 * UpdateVisibility shows the button only outside the city view once the game has started.
 */
using EZData;
using UnityEngine;

public class MapButton : Control
{
	private readonly Property<bool> _privateMapClickEffectEnableProperty = new Property<bool>();

	private readonly Property<bool> _privateMapButtonVisibleProperty = new Property<bool>();

	public Property<bool> MapClickEffectEnableProperty => this._privateMapClickEffectEnableProperty;

	public bool MapClickEffectEnable
	{
		get
		{
			return this.MapClickEffectEnableProperty.GetValue();
		}
		set
		{
			this.MapClickEffectEnableProperty.SetValue(value);
		}
	}

	public Property<bool> MapButtonVisibleProperty => this._privateMapButtonVisibleProperty;

	public bool MapButtonVisible
	{
		get
		{
			return this.MapButtonVisibleProperty.GetValue();
		}
		set
		{
			this.MapButtonVisibleProperty.SetValue(value);
		}
	}

	public void Click()
	{
		// Clicks made while a panel is opening are ignored.
		if (!PanelManager.Instance.IsPanelOpening)
		{
			if (ViewSwitcher.Instance.CurrentViewType == GUILocationType.Kingdoms)
			{
				// default(Vector2) passes a zero offset, so the view centers exactly on the city
				// point.
				KingdomView_v2.ShowLocation(CoreBase.Game.User.CurrentCity.Point, default(Vector2));
			}
			else
			{
				CoreBase.GuiManager.ChangeLocation(GUILocationType.Kingdoms);
			}
		}
	}

	public void OnPressStart()
	{
		MapClickEffectEnable = true;
	}

	public void OnPressEnd()
	{
		MapClickEffectEnable = false;
	}

	public void UpdateVisibility()
	{
		MapButtonVisible = (ViewSwitcher.Instance.CurrentView != ViewSwitcher.Instance.CityView && CoreBase.Game.IsStarted);
	}
}
