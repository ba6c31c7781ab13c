/*
 * Holds one rendered character's code point, styling, link, layout position, glyph and wrap and
 * selection flags. OriginalCharacter and IsHidden are written by UIStringHangul when jamo merge.
 */
using UnityEngine;

public struct UISymbolInfo
{
    public int Character;
    public int OriginTextPosition;
    public bool TintColor;
    public int Alpha;
    public Color32 Color;
    public string Url;
    public Point Coord;
    public bool CanWrap;
    public bool AutoWrap;
    public bool CanSelect;
    public bool AdvancedSpace;
    public bool IsSpace;
    public int Space;
    public UISymbolOptions Options;
    public Vector2 Position;
    public NGUIText.GlyphInfo Glyph;

    public int OriginalCharacter;
    public bool IsHidden;

    /// <summary>
    /// True when any bit of option is set in Options.
    /// </summary>
    public bool HasOption(UISymbolOptions option)
    {
        return (Options & option) != 0;
    }
}
