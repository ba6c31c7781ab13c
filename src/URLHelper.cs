/*
 * Appends escaped query parameters to a URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public static class URLHelper
{
    public static string AppendParameters(string url, IEnumerable<KeyValuePair<string, string>> parameters)
    {
        foreach (var pair in parameters)
        {
            url = AppendParameter(url, pair.Key, pair.Value);
        }

        return url;
    }

    /// <summary>
    /// Starts the query with "?", or continues it with "&amp;" when the URL already has one, and
    /// escapes both key and value. For example, "a?x=1" with (k, v) gives "a?x=1&amp;k=v".
    /// </summary>
    public static string AppendParameter(string url, string key, string value)
    {
        return url + (url.Contains("?") ? "&" : "?") + Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(value);
    }
}
