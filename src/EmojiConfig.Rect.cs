using UnityEngine;

public partial class EmojiConfig
{
    /// <summary>
    /// The UV rect of the emoji with this code in the icon sheet: a square grid of iconsPerLine
    /// icons a side, indexed row by row from the top left (UVs start at the bottom). False and an
    /// empty rect for a code not in the table.
    /// </summary>
    public bool TryGetRect(int code, out Rect uvRect)
    {
        int index = this[code];
        if (index < 0 || iconsPerLine <= 0)
        {
            uvRect = new Rect();
            return false;
        }

        float size = 1f / iconsPerLine;
        int column = index % iconsPerLine;
        int row = index / iconsPerLine;
        uvRect = new Rect(column * size, 1f - (row + 1) * size, size, size);
        return true;
    }
}
