/*
 * A display line with a name and a value text, both set at construction, and an icon path kept for
 * later; the icon is fetched only when LoadImage is called.
 */
using EZData;
using UnityEngine;

/// <summary>One line of a shop item's contents: an icon, a name and how many or how much.</summary>
public class ShopItemBonusItem : DynamicControl
{
	/// <summary>
	/// Stored until LoadImage runs; the constructor loads nothing.
	/// </summary>
	private readonly string _iconPath;
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateValueProperty = new Property<string>();
	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();

	public ShopItemBonusItem(string name, string value, string iconPath)
		: base("Items/ShopItemBonusItem")
	{
		_iconPath = iconPath;
		Name = name;
		Value = value;
	}

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> ValueProperty { get { return _privateValueProperty; } }
	public string Value { get { return ValueProperty.GetValue(); } set { ValueProperty.SetValue(value); } }

	public Property<Texture2D> IconProperty { get { return _privateIconProperty; } }
	public Texture2D Icon { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }

	public void LoadImage()
	{
		// Loads at most once: an empty path, or an icon that is already present, skips SetImage,
		// so repeated calls do not reload it.
		if (!string.IsNullOrEmpty(_iconPath) && Icon == null)
		{
			SetImage(IconProperty, _iconPath);
		}
	}
}
