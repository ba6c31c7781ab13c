using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Helper's members that write texts with the language's words: durations, coordinates, links to
/// map positions in chat, and armour slot names.
/// </summary>
public static partial class Helper
{
    /// <summary>
    /// A duration as days, hours, minutes and seconds with the language's unit after each value,
    /// from the largest unit that is not zero down to seconds, e.g. 3725 gives "1h 2m 5s" with the
    /// separator " ". A negative duration counts as 0.
    /// </summary>
    public static string SecondsToString(this double seconds, string separator = " ")
    {
        return FormatDuration(seconds, separator, false);
    }

    public static string SecondsToString(this float seconds, string separator = " ")
    {
        return FormatDuration(seconds, separator, false);
    }

    public static string SecondsToString(this long seconds, string separator = " ")
    {
        return FormatDuration(seconds, separator, false);
    }

    public static string SecondsToString(this int seconds, string separator = " ")
    {
        return FormatDuration(seconds, separator, false);
    }

    /// <summary>
    /// As SecondsToString, but the units whose value is 0 are left out, e.g. 7200 gives "2h".
    /// </summary>
    public static string SecondsToStringWithout0MinSec(double seconds, string separator = " ")
    {
        return FormatDuration(seconds, separator, true);
    }

    private static string FormatDuration(double seconds, string separator, bool skipZeros)
    {
        var total = seconds > 0 ? (long)seconds : 0L;
        var values = new[] { total / 86400, total % 86400 / 3600, total % 3600 / 60, total % 60 };
        var units = new[] { Language.Common.Timer_Day, Language.Common.Timer_Hour, Language.Common.Timer_Minute, Language.Common.Timer_Second };

        var parts = new List<string>();
        for (var i = 0; i < values.Length; i++)
        {
            if (values[i] == 0 && (skipZeros || parts.Count == 0))
                continue;
            parts.Add(values[i] + units[i]);
        }
        if (parts.Count == 0)
            parts.Add(0 + units[units.Length - 1]);
        return string.Join(separator ?? string.Empty, parts.ToArray());
    }

    /// <summary>
    /// A map position as the player reads it, "X:12 Y:34"; with the kingdom, "K:1 X:12 Y:34".
    /// </summary>
    public static string CoordToUIString(this Point point, bool withKingdom = false)
    {
        if (point == null)
            return string.Empty;
        return withKingdom
            ? string.Format("K:{0} X:{1} Y:{2}", point.Z, point.X, point.Y)
            : string.Format("X:{0} Y:{1}", point.X, point.Y);
    }

    private static readonly Regex ChatPosition = new Regex(@"\[mp=[0-9:]*\].*?\[/mp\]|K:(\d+) X:(\d+) Y:(\d+)");

    /// <summary>
    /// A chat message with each position written as text, "K:1 X:12 Y:34", made a map link
    /// [mp=12:34:1]...[/mp] the labels open the map at. Links already in the message stay as they are.
    /// </summary>
    public static string ParseChatPositions(string message)
    {
        if (string.IsNullOrEmpty(message))
            return message;
        return ChatPosition.Replace(message, match => match.Groups[1].Success
            ? string.Format("[mp={0}:{1}:{2}]{3}[/mp]", match.Groups[2].Value, match.Groups[3].Value, match.Groups[1].Value, match.Value)
            : match.Value);
    }

    private static readonly Regex ColorTag = new Regex(@"<color=#?([0-9a-fA-F]{6})[0-9a-fA-F]{0,2}>(.*?)</color>", RegexOptions.Singleline);

    /// <summary>
    /// A language text in NGUI's markup: a written "\n" becomes a line break and a
    /// &lt;color=#RRGGBB&gt;...&lt;/color&gt; span becomes [RRGGBB]...[-].
    /// </summary>
    public static string LocalizedToNGUIString(string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;
        text = text.Replace("\\n", "\n");
        return ColorTag.Replace(text, "[$1]$2[-]");
    }

    /// <summary>
    /// The name of the kind of armour that fits the hero's slot of the given index.
    /// </summary>
    public static string GetLocalizedProtectionType(int index)
    {
        return Language.Armors.Armors_Types[index];
    }
}
