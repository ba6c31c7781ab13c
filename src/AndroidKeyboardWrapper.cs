/*
 * Bridges the Android activity's on-screen keyboard to the shared KeyboardWrapper events. Awake
 * looks up the current activity once and stores it in a static field. Every Show, Hide, height and
 * context-menu call goes through that field, so none of them may run before Awake. Each keyboard
 * event arrives in its own handler as a raw string; the handler logs it, drops it while the
 * keyboard is hidden, parses it and re-raises it through the base Fire methods. A coroutine keeps
 * IsVisible in step with the activity.
 */
using System;
using System.Collections;
using UnityEngine;

public class AndroidKeyboardWrapper : KeyboardWrapper
{
    static AndroidJavaObject _activity;

    public AndroidKeyboardWrapper()
    {
    }

    void Awake()
    {
        var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // Started here because a coroutine needs a live component; it runs for the life of this
        // object.
        StartCoroutine(UpdateVisibleCoroutine());
    }

    public override void Show(KeyboardType type)
    {
        IsVisible = true;
        _activity.Call("showKeyboard", (int)type);
    }

    public override void Hide()
    {
        IsVisible = false;
        _activity.Call("hideKeyboard");
        Debug.Log("HideKeyboard");
    }

    public override void SelectionChanged()
    {
        if (!IsVisible)
        {
            return;
        }

        _activity.Call("selectionChangedKeyboard");
    }
    
    public override void RequestPaste()
    {
        CoreBase.Log("AndroidKeyboardWrapper.RequestPaste");
        var _wrapper = new AndroidJavaClass("com.braredex.unityactivitywrapper.UnityPlayerActivityWrapper");
        _wrapper.CallStatic("requestClipboardString");
    }

    #region EVENTS

    public override int KeyboardHeight
    {
        get
        {
            // Returns 0 without calling into Java while the keyboard is hidden.
            return IsVisible ? _activity.Call<int>("getKeyboardHeight") : 0;
        }
    }

    void KeyEvent(string data)
    {
        Debug.Log("KeyEvent: " + data);

        if (!IsVisible)
        {
            return;
        }

        // The string is a decimal character code: for example "65" becomes key code 65 with text
        // "A". A non-numeric string makes int.Parse throw.
        int code = int.Parse(data);
        var chars = ((char) code).ToString();
        FireKeyPressed(code, chars);
    }

    void CharsEvent(string data)
    {
        Debug.Log(string.Format("CharsEvent: len={0}, chars={1}", data.Length, data));

        if (!IsVisible)
        {
            return;
        }

        // Clears the builder shared from the base class so text from the previous event does not
        // carry over.
        _stringBuilder.Remove(0, _stringBuilder.Length);
        for (int i = 0; i < data.Length; i++)
        {
            var symbol = data[i];
            Debug.Log("CharsEvent.char: " + i + ": " + Convert.ToInt32(symbol).ToString("x4"));

            if (!IsAcceptableChar(symbol))
            {
                continue;
            }

            _stringBuilder.Append(symbol);
        }

        // Key code 0 marks a block of text rather than a single key.
        FireKeyPressed(0, _stringBuilder.ToString());
    }

    void BackspaceEvent(string data)
    {
        Debug.Log("BackspaceEvent: " + data);

        if (!IsVisible)
        {
            return;
        }

        FireBackspacePressed(int.Parse(data));
    }

    void DeleteEvent(string data)
    {
        Debug.Log("DeleteEvent: " + data);

        if (!IsVisible)
        {
            return;
        }
        
        FireDeletePressed(int.Parse(data));
    }

    void DPadLeftEvent(string data)
    {
        Debug.Log("DPadLeftEvent: " + data);

        // Unlike the other handlers, the D-pad ones do not check IsVisible, and FireDPadPressed
        // sends a count of 0 as one press.
        int count = int.Parse(data);
        FireDPadPressed(KeyboardWrapper.DPad.Left, count);
    }

    void DPadRightEvent(string data)
    {
        Debug.Log("DPadRightEvent: " + data);

        int count = int.Parse(data);
        FireDPadPressed(KeyboardWrapper.DPad.Right, count);
    }

    void ComposingTextEvent(string data)
    {
        Debug.LogFormat("ComposingTextEvent: '{0}'", data);
        FireComposingText(data);
    }

    IEnumerator UpdateVisibleCoroutine()
    {
        while (true)
        {
            // The check runs every second frame and only while visible. So it can switch IsVisible
            // off when the activity reports the keyboard closed, but it never switches it on.
            yield return null;
            yield return null;

            if (!IsVisible || _activity == null)
            {
                continue;
            }

            IsVisible = _activity.Call<bool>("isKeyboardVisible");
        }
    }
    #endregion

    #region Context Menu

    public override void ShowContextMenu()
    {
        var pos = UICamera.currentTouch.pos;
        int x = (int)pos.x;
        int y = (int)pos.y;

        // inverting y to android
        y = Screen.height - y;
        y -= (int) (Screen.height * 0.01f);
        _activity.Call("showTextContextMenu", x, y);
    }

    public override void HideContextMenu()
    {
        _activity.Call("hideTextContextMenu");
    }

    void PasteEvent(string data)
    {
        FirePasted(data);
    }
    #endregion
}
