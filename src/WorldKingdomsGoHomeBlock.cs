/*
 * Offers to move the kingdom map back to the player's own town. The go button targets the current
 * city's phantom point when the city has a phantom and the city's own point otherwise, and the
 * block's height follows its rendered message.
 */
using UnityEngine;
using Data;

public class WorldKingdomsGoHomeBlock : DynamicControl
{
	public WorldKingdomsGoHomeBlock() : base("World/KingdomsBattle/WorldKingdomsGoHomeBlock")
	{
		this.Text = Language.KingdomsWar.YouWantToGoCoordinatesYourTownsEcho;
	}

	public EZData.Property<string> TextProperty
	{
		get
		{
			return this._privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return this.TextProperty.GetValue();
		}
		set
		{
			this.TextProperty.SetValue(value);
		}
	}

	public void GoToBtnClick()
	{
		// A phantom, when present, takes priority over the city's own location.
		Point point = (CoreBase.Game.User.CurrentCity.CityPhantom == null) ? CoreBase.Game.User.CurrentCity.Point : CoreBase.Game.User.CurrentCity.CityPhantom.Point;
		SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);
		CoreBase.Game.KingdomManager.NavigateToLocation(point, false, default(Vector2));
	}

	public void CloseBtnClick()
	{
		PanelManager.Back();
	}

	public override Point PreferableSize
	{
		get
		{
			// Passes the measured "Text" height as messageHeight so that the base size fits the
			// message.
			int height = (int)NGUIMath.CalculateRelativeWidgetBounds(this.Instance.transform.Find("Text")).size.y;
			this._preferableSizeController.SetParameter("messageHeight", height);
			return base.PreferableSize;
		}
	}

	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
}
