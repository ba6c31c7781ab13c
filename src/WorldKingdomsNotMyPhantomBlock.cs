/*
 * Tells the player that a location is occupied. On creation it plays the "busy_place" sound and
 * sets the message, and its close button goes back. Its preferred size follows the rendered height
 * of the "Text" child.
 */
using UnityEngine;

public class WorldKingdomsNotMyPhantomBlock : DynamicControl
{
	public WorldKingdomsNotMyPhantomBlock() : base("World/KingdomsBattle/WorldKingdomsNotMyPhantomBlock")
	{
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

	public void CloseBtnClick()
	{
		PanelManager.Back();
	}

	public override Point PreferableSize
	{
		get
		{
			int height = (int)NGUIMath.CalculateRelativeWidgetBounds(this.Instance.transform.Find("Text")).size.y;
			this._preferableSizeController.SetParameter("messageHeight", height);
			return base.PreferableSize;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		SoundManager.Instance.PlaySoundByName("busy_place", string.Empty);
		// The message is assigned after base.CreateControls, once the block's controls have been
		// created.
		this.Text = Language.KingdomsWar.LocationOccupiedCaption_Text;
	}

	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
}
