// Stand-in for NGUI: the style flags a label symbol carries (UISymbolInfo.Options).
[System.Flags]
public enum UISymbolOptions
{
	None = 0,
	Bold = 1,
	Italic = 2,
	Underline = 4,
	Strike = 8,
	Sub = 16,
	Sup = 32,
	Monospaced = 64,
}
