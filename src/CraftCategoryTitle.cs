/*
 * Holds the title text for a craft category header built from a fixed prefab path, and exposes it
 * through a bindable property.
 */
using EZData;

public class CraftCategoryTitle : DynamicControl
{
	public CraftCategoryTitle(string title)
		: base("BuildingsPanel/Blacksmith/Craft/CraftItemsCategoryTitle")
	{
		Title = title;
	}

	private readonly Property<string> _privateTitleProperty = new Property<string>();
	public Property<string> TitleProperty
	{
		get { return _privateTitleProperty; }
	}
	public string Title
	{
		get { return TitleProperty.GetValue(); }
		set { TitleProperty.SetValue(value); }
	}
}
