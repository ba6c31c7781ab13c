using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The game's small shared helpers: delayed calls, number, time and text formatting, and a few
/// math and object helpers. The number and time formatters are also extension methods.
/// The members that need the language texts, the NGUI widgets or the game's data are in the files
/// Helper.Text.cs, Helper.Widgets.cs and Helper.Game.cs.
/// </summary>
public static partial class Helper
{
    #region Delayed calls

    /// <summary>
    /// A call waiting for its time or frame. Key is the name StopWait cancels it by; a name does not
    /// replace a pending call of the same name, callers stop that one first when they mean to.
    /// </summary>
    private class PendingCall
    {
        public object Key;
        public Action Action;
        public float Time;
        public int Frame;
    }

    /// <summary>
    /// Runs the pending calls from the engine's Update, once a frame.
    /// </summary>
    private class WaitRunner : MonoBehaviour
    {
        private void Update()
        {
            RunPendingCalls();
        }
    }

    private static readonly List<PendingCall> _pendingCalls = new List<PendingCall>();
    private static readonly List<PendingCall> _dueCalls = new List<PendingCall>();
    private static WaitRunner _runner;

    /// <summary>
    /// Calls action after the given seconds of game time.
    /// </summary>
    public static void Wait(float seconds, Action action, object name = null)
    {
        AddPendingCall(new PendingCall { Key = name, Action = action, Time = Time.time + seconds, Frame = -1 });
    }

    /// <summary>
    /// Calls action in the next frame.
    /// </summary>
    public static void Wait1Frame(Action action, object name = null)
    {
        WaitFrame(1, action, name);
    }

    /// <summary>
    /// Calls action the given number of frames later.
    /// </summary>
    public static void WaitFrame(int frames, Action action, object name = null)
    {
        AddPendingCall(new PendingCall { Key = name, Action = action, Time = -1f, Frame = Time.frameCount + Math.Max(1, frames) });
    }

    /// <summary>
    /// Cancels every pending call made under the given name.
    /// </summary>
    public static void StopWait(object name)
    {
        if (name == null)
            return;
        _pendingCalls.RemoveAll(call => Equals(call.Key, name));
    }

    /// <summary>
    /// The object that runs the pending calls and Helper's coroutines, made on first use, and again
    /// if it was destroyed; the calls queued for a destroyed one go with it.
    /// </summary>
    private static MonoBehaviour Runner
    {
        get
        {
            if (_runner == null)
            {
                _pendingCalls.Clear();
                var gameObject = new GameObject("HelperRunner");
                UnityEngine.Object.DontDestroyOnLoad(gameObject);
                _runner = gameObject.AddComponent<WaitRunner>();
            }
            return _runner;
        }
    }

    /// <summary>
    /// True while a call made under the given name is still pending.
    /// </summary>
    public static bool IsWaitCoroutine(object name)
    {
        return name != null && _pendingCalls.Exists(call => Equals(call.Key, name));
    }

    private static void AddPendingCall(PendingCall call)
    {
        if (call.Action == null)
            return;
        // Touching Runner makes sure something runs the call.
        if (Runner != null)
            _pendingCalls.Add(call);
    }

    private static void RunPendingCalls()
    {
        _dueCalls.Clear();
        for (var i = 0; i < _pendingCalls.Count; i++)
        {
            var call = _pendingCalls[i];
            if (call.Frame >= 0 ? Time.frameCount >= call.Frame : Time.time >= call.Time)
                _dueCalls.Add(call);
        }
        // The due calls leave the list before any runs, so a call may add or stop others.
        for (var i = 0; i < _dueCalls.Count; i++)
            _pendingCalls.Remove(_dueCalls[i]);
        for (var i = 0; i < _dueCalls.Count; i++)
        {
            try
            {
                _dueCalls[i].Action();
            }
            catch (Exception e)
            {
                // As with a failing coroutine, one failing call does not stop the others.
                Debug.LogException(e);
            }
        }
        _dueCalls.Clear();
    }

    #endregion

    #region Numbers

    /// <summary>
    /// The whole number with its thousands grouped by the separator, e.g. 1234567 gives "1 234 567";
    /// with hundredths it keeps up to two decimals, e.g. 12.5 gives "12.5".
    /// </summary>
    public static string FormatNumberWithSeparator(this double value, string thousandsSeparator = " ", bool hundredths = false)
    {
        return FormatNumber(value, thousandsSeparator, hundredths ? 2 : 0, true);
    }

    public static string FormatNumberWithSeparator(this float value, string thousandsSeparator = " ", bool hundredths = false)
    {
        return FormatNumber(value, thousandsSeparator, hundredths ? 2 : 0, true);
    }

    // Whole numbers have their own forms, so that a large count is not rounded through a float.
    public static string FormatNumberWithSeparator(this long value, string thousandsSeparator = " ", bool hundredths = false)
    {
        return FormatNumber(value, thousandsSeparator, hundredths ? 2 : 0, true);
    }

    public static string FormatNumberWithSeparator(this int value, string thousandsSeparator = " ", bool hundredths = false)
    {
        return FormatNumber(value, thousandsSeparator, hundredths ? 2 : 0, true);
    }

    /// <summary>
    /// The number with its thousands grouped by the separator and the given count of decimals,
    /// e.g. 1234.5 with 2 gives "1 234.50"; trimZeros drops the zeros a fraction ends with.
    /// </summary>
    public static string FormatNumberWithSeparator(this double value, int decimals, string thousandsSeparator = " ", bool trimZeros = false)
    {
        return FormatNumber(value, thousandsSeparator, Math.Max(0, decimals), trimZeros);
    }

    private static string FormatNumber(double value, string thousandsSeparator, int decimals, bool trimZeros)
    {
        var rounded = Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        var negative = rounded < 0;
        rounded = Math.Abs(rounded);
        var whole = Math.Floor(rounded);

        var digits = whole.ToString("0", CultureInfo.InvariantCulture);
        var result = new StringBuilder();
        if (negative)
            result.Append('-');
        for (var i = 0; i < digits.Length; i++)
        {
            if (i > 0 && (digits.Length - i) % 3 == 0)
                result.Append(thousandsSeparator);
            result.Append(digits[i]);
        }
        if (decimals > 0)
        {
            var format = "0." + new string(trimZeros ? '#' : '0', decimals);
            var fraction = (rounded - whole).ToString(format, CultureInfo.InvariantCulture);
            // The fraction is written as "0.5" and appended without its "0".
            if (fraction.Length > 1)
                result.Append(fraction.Substring(1));
        }
        return result.ToString();
    }

    public static string ConvertIntNumberToString(this int value)
    {
        return FormatNumberWithSeparator(value);
    }

    /// <summary>
    /// A count, e.g. a resource amount, with its thousands grouped.
    /// </summary>
    public static string ConvertIntNumberToString(this long value)
    {
        return FormatNumberWithSeparator(value);
    }

    /// <summary>
    /// An award amount, signed: 1500 gives "+1 500".
    /// </summary>
    public static string FormatAwardValueWithSeparator(double value)
    {
        return (value > 0 ? "+" : string.Empty) + FormatNumberWithSeparator(value);
    }

    /// <summary>
    /// A number of awarded things, after their name: 5 gives "x5".
    /// </summary>
    public static string FormatAwardCountWithSeparator(double value)
    {
        return "x" + FormatNumberWithSeparator(value);
    }

    /// <summary>
    /// A value already written as text, as a percentage: "15" gives "15%".
    /// </summary>
    public static string FormatPercent(string value)
    {
        return value + "%";
    }

    /// <summary>
    /// Parses a whole number written in the invariant culture; false when the text is no number.
    /// </summary>
    public static bool ConvertStringToInt(string value, out int result)
    {
        return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
    }

    public static int Clamp(int value, int min, int max)
    {
        return value < min ? min : (value > max ? max : value);
    }

    public static float ClampMin(float value, float min)
    {
        return value < min ? min : value;
    }

    public static float Lerp(float from, float to, float t)
    {
        return Mathf.Lerp(from, to, t);
    }

    /// <summary>
    /// The vector with each part rounded to a whole number, so a widget sits on whole pixels.
    /// </summary>
    public static Vector3 Round(Vector3 value)
    {
        return new Vector3(Mathf.Round(value.x), Mathf.Round(value.y), Mathf.Round(value.z));
    }

    /// <summary>
    /// An opaque colour from 0-255 parts.
    /// </summary>
    public static Color ColorFromInt(int r, int g, int b)
    {
        return new Color(r / 255f, g / 255f, b / 255f, 1f);
    }

    #endregion

    #region Time

    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// The local time of a server time given in seconds since 1970-01-01 UTC.
    /// </summary>
    public static DateTime UnixTimeToLocal(this uint unixTime)
    {
        return UnixEpoch.AddSeconds(unixTime).ToLocalTime();
    }

    public static DateTime ConvertUnixTimeToLocalDateTime(long unixTime)
    {
        return UnixEpoch.AddSeconds(unixTime).ToLocalTime();
    }

    /// <summary>
    /// The date as dd.MM.yyyy and the time as HH:mm, each only when asked for.
    /// </summary>
    public static string ConvertToString(DateTime value, bool showTime, bool showDate)
    {
        if (showTime && showDate)
            return value.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
        if (showDate)
            return value.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
        return showTime ? value.ToString("HH:mm", CultureInfo.InvariantCulture) : string.Empty;
    }

    #endregion

    #region Text

    private static readonly Regex MultipleSpaces = new Regex(@"\s{2,}");

    /// <summary>
    /// The text with each run of white space made one space, as names are stored.
    /// </summary>
    public static string stripMultipleSpaces(string value)
    {
        return value == null ? null : MultipleSpaces.Replace(value, " ");
    }

    public static bool IsNullOrWhiteSpace(string value)
    {
        return string.IsNullOrEmpty(value) || value.Trim().Length == 0;
    }

    /// <summary>
    /// False for the characters a text label cannot show on its own: the combining marks for
    /// symbols and the variation selectors, as KeyboardWrapper.IsAcceptableChar rejects them.
    /// </summary>
    public static bool IsAcceptableSymbolForText(char c)
    {
        if (c >= 0x20D0 && c <= 0x20FF)
            return false;
        if (c >= 0xFE00 && c <= 0xFE0F)
            return false;
        return true;
    }

    /// <summary>
    /// The MD5 hash of the text's UTF-8 bytes, as 32 lower-case hex digits.
    /// </summary>
    public static string MD5(string value)
    {
        using (var md5 = System.Security.Cryptography.MD5.Create())
        {
            var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(value ?? string.Empty));
            var result = new StringBuilder(hash.Length * 2);
            foreach (var b in hash)
                result.Append(b.ToString("x2"));
            return result.ToString();
        }
    }

    #endregion

    #region Objects

    /// <summary>
    /// Puts child under parent, keeping its local position, rotation and scale, and on the
    /// parent's layer.
    /// </summary>
    public static void AttachToParent(Transform child, Transform parent)
    {
        if (child == null)
            return;
        var position = child.localPosition;
        var rotation = child.localRotation;
        var scale = child.localScale;
        child.parent = parent;
        child.localPosition = position;
        child.localRotation = rotation;
        child.localScale = scale;
        if (parent != null)
            child.gameObject.layer = parent.gameObject.layer;
    }

    /// <summary>
    /// Plays the object's animation from its start.
    /// </summary>
    public static void PlayAnimation(GameObject target)
    {
        if (target == null)
            return;
        var animation = target.GetComponent<Animation>();
        if (animation == null)
            return;
        animation.Stop();
        animation.Play();
    }

    /// <summary>
    /// Walks a coroutine and the coroutines it yields, depth first, as one sequence of the values
    /// they yield.
    /// </summary>
    public static IEnumerator EnumerateRecursively(IEnumerator enumerator)
    {
        while (enumerator.MoveNext())
        {
            var nested = enumerator.Current as IEnumerator;
            if (nested == null)
            {
                yield return enumerator.Current;
                continue;
            }
            var inner = EnumerateRecursively(nested);
            while (inner.MoveNext())
                yield return inner.Current;
        }
    }

    #endregion
}
