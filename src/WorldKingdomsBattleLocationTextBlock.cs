/*
 * Displays a given text message in the kingdoms-battle world view and plays the "ostov" sound when
 * its controls are created. Its preferred size follows the rendered height of the "Text" child,
 * which is passed to the size controller as messageHeight before the base size is computed.
 */
using UnityEngine;

public class WorldKingdomsBattleLocationTextBlock : DynamicControl
{
	public WorldKingdomsBattleLocationTextBlock(string text) : base("World/KingdomsBattle/WorldKingdomsBattleLocationTextBlock")
	{
		this.Text = text;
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

	public override Point PreferableSize
	{
		get
		{
			// Measured on every read, so the size tracks the current text; the height is truncated
			// to a whole number.
			int height = (int)NGUIMath.CalculateRelativeWidgetBounds(this.Instance.transform.Find("Text")).size.y;
			this._preferableSizeController.SetParameter("messageHeight", height);
			return base.PreferableSize;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		SoundManager.Instance.PlaySoundByName("ostov", string.Empty);
	}

	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
}
