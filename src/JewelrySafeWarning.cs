/*
 * Holds one fixed message in an EZData string property that the
 * BuildingsPanel/Jewelry/Safe/JewelrySafeWarning prefab reads; the constructor sets it once, and
 * nothing else in this class changes it.
 */
using EZData;

/// <summary>The jewellery cache's line while the player has no gems.</summary>
public class JewelrySafeWarning : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public JewelrySafeWarning()
		: base("BuildingsPanel/Jewelry/Safe/JewelrySafeWarning")
	{
		Text = Language.Jewellery_Dialog.YouDontHaveAnyGems;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }
}
