/// <summary>The colours a dialog caption's title can take.</summary>
public enum DialogTitulColor
{
	Default,
	Black
}
