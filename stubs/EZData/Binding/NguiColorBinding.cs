// Stand-in for the EZData data-binding library (its NGUI binding side): the colour binding, of
// which the code calls the hex reader.
using System.Globalization;
using UnityEngine;

public class NguiColorBinding : NguiBinding
{
    /// <summary>Reads "RRGGBB" or "RRGGBBAA" (a leading '#' is allowed); false and white when the
    /// text is not such a colour.</summary>
    public static bool HexToColor(string hex, out Color color)
    {
        color = new Color(1f, 1f, 1f, 1f);
        if (hex == null)
            return false;
        hex = hex.Trim().TrimStart('#');
        uint rgba;
        if ((hex.Length != 6 && hex.Length != 8) ||
            !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgba))
            return false;
        if (hex.Length == 6)
            rgba = (rgba << 8) | 0xFF;
        color = new Color(((rgba >> 24) & 0xFF) / 255f, ((rgba >> 16) & 0xFF) / 255f,
            ((rgba >> 8) & 0xFF) / 255f, (rgba & 0xFF) / 255f);
        return true;
    }
}
