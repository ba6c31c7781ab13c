using UnityEngine;

/// <summary>
/// Called when a web image finished loading, with the texture, or null when it could not be had.
/// </summary>
public delegate void ProcessRequestCompleteImage(Texture2D texture);
