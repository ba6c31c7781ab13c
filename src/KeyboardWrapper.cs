/*
 * Abstract base for an on-screen keyboard component. Platform subclasses call the protected Fire
 * methods to raise the public events, and set IsVisible, which raises VisibleChanged only when the
 * value actually changes. The static Instance property creates the single instance lazily on first
 * access: on Android it attaches an AndroidKeyboardWrapper to a new GameObject, and on any other
 * platform it returns null. Subclasses supply Show, Hide, the context menu methods and
 * KeyboardHeight.
 */
using System;
using System.Text;
using UnityEngine;

public abstract class KeyboardWrapper : MonoBehaviour
{
    public enum DPad
    {
        Undefined,
        Left,
        Right
    }

    private static KeyboardWrapper _instance;

    private bool _isVisible;
    
    protected StringBuilder _stringBuilder = new StringBuilder();

    protected KeyboardWrapper()
    {
    }

    public event Parameter2Handler<int, string> KeyPressed;
    public event EmptyHandler BackspacePressed;
    public event EmptyHandler DeletePressed;
    public event ParameterHandler<DPad> DPadPressed;
    public event ParameterHandler<bool> VisibleChanged;
    public event ParameterHandler<string> ComposingText;
    public event ParameterHandler<string> Paste;

    public static KeyboardWrapper Instance
    {
        get
        {
            // Unity's overloaded equality also treats a destroyed component as null, so a new
            // wrapper is created if the previous GameObject was destroyed.
            if (_instance == null)
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        var go = new GameObject("KeyboardWrapper");
                        _instance = go.AddComponent<AndroidKeyboardWrapper>();
                        break;
                }
            }

            return _instance;
        }
    }

    public abstract void Show(KeyboardType type);
    public abstract void Hide();

    public bool IsVisible
    {
        get { return _isVisible; }
        // Only subclasses can report visibility. Setting the current value again returns early, so
        // listeners hear once per real change.
        protected set
        {
            if (_isVisible == value)
            {
                return;
            }

            _isVisible = value;
            if (VisibleChanged != null)
            {
                VisibleChanged.Invoke(value);
            }
        }
    }

    public KeyboardType Type { get; private set; }

    public virtual void SelectionChanged()
    {
        
    }

    public virtual void RequestPaste()
    {
        
    }

    public abstract int KeyboardHeight { get; }

    protected void FireKeyPressed(int keyCode, string chars)
    {
        if (KeyPressed != null)
        {
            KeyPressed.Invoke(keyCode, chars);
        }
    }

    protected void FireBackspacePressed(int count)
    {
        if (BackspacePressed == null)
        {
            return;
        }

        // Raises the event once per counted press, so a count of 3 fires three times. A count of
        // zero or below fires nothing.
        for (; count > 0; count--)
        {
            BackspacePressed.Invoke();
        }
    }

    protected void FireDeletePressed(int count)
    {
        if (DeletePressed == null)
        {
            return;
        }

        for (; count > 0; count--)
        {
            DeletePressed.Invoke();
        }
    }

    protected void FireDPadPressed(DPad dpad, int count)
    {
        if (DPadPressed == null)
        {
            return;
        }

        // Unlike backspace and delete, a count of zero still fires one press. For example, 0 fires
        // once and 2 fires twice, while negative counts fire nothing.
        if (count == 0)
        {
            count = 1;
        }

        for (; count > 0; count--)
        {
            DPadPressed.Invoke(dpad);
        }
    }

    protected void FireComposingText(string text)
    {
        if (ComposingText != null)
        {
            ComposingText.Invoke(text);
        }
    }

    protected virtual void Update()
    {
        
    }

    #region Context Menu

    public abstract void ShowContextMenu();
    public abstract void HideContextMenu();

    #endregion

    /// <summary>
    /// Tests one UTF-16 code unit at a time, so a surrogate pair is judged half by half. Only the
    /// two ranges below are rejected.
    /// </summary>
    protected bool IsAcceptableChar(char c)
    {
        // Unicode Block Combining Diacritical Marks for Symbols
        // http://www.unicode.org/Public/5.1.0/charts/CodeCharts.pdf
        if (c >= 0x20D0 && c <= 0x20FF)
        {
            return false;
        }

        // Unicode Block Variation Selectors 
        // http://www.unicode.org/Public/5.1.0/charts/CodeCharts.pdf
        if (c >= 0xFE00 && c <= 0xFE0F)
        {
            return false;
        }

        return true;
    }

    protected void FirePasted(string data)
    {
        // Every paste is logged with its full text before listeners are notified.
        Debug.LogFormat("KeyboardWrapper.FirePasted: data='{0}'", data);

        if (Paste != null)
        {
            Paste.Invoke(data);
        }
    }
}
