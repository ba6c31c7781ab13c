/*
 * Shows one unit sprite, loaded by skin name, stretched across the panel.
 */
using EZData;
using UnityEngine;

/// <summary>A unit's picture over the whole panel. Subclasses add the border over it.</summary>
public class UnitFullScreenBlock : DynamicControl
{
	private readonly string _skin;
	private readonly Property<Sprite> _privateUnitSpriteProperty = new Property<Sprite>();

	public UnitFullScreenBlock(string skin)
		: base("BuildingsPanel/Barrack/UnitFullScreenBlock")
	{
		_skin = skin;
	}

	public Property<Sprite> UnitSpriteProperty { get { return _privateUnitSpriteProperty; } }
	public Sprite UnitSprite
	{
		get { return UnitSpriteProperty.GetValue(); }
		set { UnitSpriteProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The block is made to stretch both ways, then the subclass border hook runs, and only
		// then is the sprite set from the skin.
		IsFlexibleWidth = IsFlexibleHeight = true;
		AddTopBorder();
		SetImage(UnitSpriteProperty, _skin);
	}

	/// <summary>
	/// Empty here, so the base block shows no border.
	/// </summary>
	protected virtual void AddTopBorder()
	{
	}
}
