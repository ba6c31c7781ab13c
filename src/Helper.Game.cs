using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Helper's members that work with the game's own objects: avatars and web images bound to a
/// control's property, the scroll that keeps an input above the on-screen keyboard, and questions
/// about the player's marches and boosts.
/// </summary>
public static partial class Helper
{
    private static readonly Dictionary<string, Texture2D> _webTextures = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Shows the user's photo in the property.
    /// </summary>
    public static void LoadUserAvatar(Data.UserData user, Property<Texture2D> property)
    {
        LoadUserAvatar(user != null ? user.Photo : null, property);
    }

    /// <summary>
    /// Shows an avatar in the property: a web address is downloaded, anything else is one of the
    /// game's own avatars (UserManager.AvatarServerToLocal gives its Resources path).
    /// </summary>
    public static void LoadUserAvatar(string avatar, Property<Texture2D> property)
    {
        if (property == null)
            return;
        if (!string.IsNullOrEmpty(avatar) && avatar.StartsWith("http"))
        {
            LoadWebTexture(avatar, property, null, null, true);
            return;
        }
        var path = CoreBase.Game != null && CoreBase.Game.UserManager != null
            ? CoreBase.Game.UserManager.AvatarServerToLocal(avatar)
            : avatar;
        property.SetValue(string.IsNullOrEmpty(path) ? null : Resources.Load<Texture2D>(path));
    }

    public static void LoadWebImage(string url, Property<Texture2D> property)
    {
        LoadWebTexture(url, property);
    }

    /// <summary>
    /// Downloads an image into the property, then calls onComplete with it (null when the download
    /// failed). Owner is the control that shows it: nothing is set once its object is gone. With
    /// cache, an image is downloaded once and kept for the next request of the same address.
    /// </summary>
    public static void LoadWebTexture(string url, Property<Texture2D> property, ProcessRequestCompleteImage onComplete = null,
        DynamicControl owner = null, bool cache = false)
    {
        if (string.IsNullOrEmpty(url))
        {
            SetWebTexture(null, property, onComplete, owner);
            return;
        }
        Texture2D cached;
        if (cache && _webTextures.TryGetValue(url, out cached))
        {
            SetWebTexture(cached, property, onComplete, owner);
            return;
        }
        Runner.StartCoroutine(LoadWebTextureCoroutine(url, property, onComplete, owner, cache));
    }

    private static IEnumerator LoadWebTextureCoroutine(string url, Property<Texture2D> property,
        ProcessRequestCompleteImage onComplete, DynamicControl owner, bool cache)
    {
        using (var www = new WWW(url))
        {
            yield return www;

            Texture2D texture = null;
            if (string.IsNullOrEmpty(www.error))
            {
                texture = new Texture2D(2, 2);
                if (!texture.LoadImage(www.bytes))
                    texture = null;
            }
            else
            {
                CoreBase.LogWarning("Web image '{0}' not loaded: {1}", url, www.error);
            }
            if (texture != null && cache)
                _webTextures[url] = texture;
            SetWebTexture(texture, property, onComplete, owner);
        }
    }

    private static void SetWebTexture(Texture2D texture, Property<Texture2D> property, ProcessRequestCompleteImage onComplete,
        DynamicControl owner)
    {
        if (owner != null && owner.Instance == null)
            return;
        if (property != null)
            property.SetValue(texture);
        if (onComplete != null)
            onComplete(texture);
    }

    /// <summary>
    /// A coroutine that waits for the on-screen keyboard, then scrolls the list so that the target
    /// (an input) is offset pixels above the keyboard's top, when the keyboard covers it.
    /// </summary>
    public static IEnumerator KeyboardShowCoroutine(ListBox listBox, Transform target, int offset = 0)
    {
        var keyboard = KeyboardWrapper.Instance;
        // The keyboard's height is known once it is on screen.
        while (keyboard != null && !keyboard.IsVisible)
            yield return null;
        yield return null;

        var camera = UICamera.currentCamera != null ? UICamera.currentCamera : Camera.main;
        if (keyboard == null || listBox == null || target == null || camera == null)
            yield break;

        var covered = keyboard.KeyboardHeight + offset - camera.WorldToScreenPoint(target.position).y;
        if (covered <= 0)
            yield break;

        // Screen pixels to the list's units: the screen is 2 * orthographicSize world units high,
        // and a list unit is lossyScale world units.
        var pixelsPerUnit = target.lossyScale.y * Screen.height / (2f * camera.orthographicSize);
        if (pixelsPerUnit <= 0)
            yield break;
        listBox.ScrollToPosition(listBox.ScrollAbsolutePosition + Mathf.CeilToInt(covered / pixelsPerUnit));
    }

    /// <summary>
    /// True while any city of the player has a march out.
    /// </summary>
    public static bool IsHasSomeMarch()
    {
        if (CoreBase.Game == null || CoreBase.Game.User == null || CoreBase.Game.User.Cities == null)
            return false;
        foreach (var city in CoreBase.Game.User.Cities.Values)
        {
            if (city != null && city.March.Count > 0)
                return true;
        }
        return false;
    }

    public static bool IsCitySkinBoost(BoostType id)
    {
        return id == BoostType.CitySkinBoost;
    }

    /// <summary>
    /// A length in screen pixels, such as a panel's height, in the city map's world units: the
    /// camera shows 2 * OrthographicSize units over the screen's height.
    /// </summary>
    public static float ViewportToPixel(float pixels)
    {
        return pixels * 2f * CameraHelper.Instance.OrthographicSize / Screen.height;
    }
}
