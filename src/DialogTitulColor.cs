/// <summary>
/// Colour of a dialog caption's title text, handed to DialogCaptionControl; Default keeps the
/// prefab's own colour.
/// </summary>
public enum DialogTitulColor
{
	Default,
	Black
}
