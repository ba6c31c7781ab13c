/*
 * Lets the user type a promo code and send it to the server, and tracks whether a paste should be
 * offered. On creation it subscribes to keyboard visibility and application focus events, and
 * Clean removes both subscriptions. Every frame it recomputes CanSubmit and CanPaste from the
 * input text and a cached clipboard string. The clipboard is read asynchronously: CheckPaste
 * attaches a one-shot handler and requests a paste, and the handler detaches itself before storing
 * the data. CheckPaste runs at creation and again whenever the application regains focus.
 */
using EZData;
using UnityEngine;

public class EnterPromocodeBlock : DynamicControl
{
    private UIInputEx _input;
    
    private string _cachedClipboardData;

    private readonly Property<string> _privatePromoInputProperty = new Property<string>();
    private readonly Property<bool> _privateCanSubmitProperty = new Property<bool>();
    private readonly Property<bool> _privateCanPasteProperty = new Property<bool>();

    public EnterPromocodeBlock()
        : base("Promocode/EnterPromocodeBlock")
    {
    }

    public Property<string> PromoInputProperty
    {
        get { return _privatePromoInputProperty; }
    }

    public string PromoInput
    {
        get
        {
            return PromoInputProperty.GetValue();
        }
        set
        {
            PromoInputProperty.SetValue(value);
        }
    }

    public Property<bool> CanSubmitProperty
    {
        get { return _privateCanSubmitProperty; }
    }

    public bool CanSubmit
    {
        get
        {
            return CanSubmitProperty.GetValue();
        }
        set
        {
            CanSubmitProperty.SetValue(value);
        }
    }

    public Property<bool> CanPasteProperty
    {
        get { return _privateCanPasteProperty; }
    }

    public bool CanPaste
    {
        get
        {
            return CanPasteProperty.GetValue();
        }
        set
        {
            CanPasteProperty.SetValue(value);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // KeyboardVisibilityHandler uses this reference directly, so the view is expected to
        // contain a UIInputEx.
        _input = Instance.GetComponentInChildren<UIInputEx>();

        KeyboardWrapper.Instance.VisibleChanged += KeyboardVisibilityHandler;
        CoreBase.Game.ApplicationFocus += ApplicationFocusHandler;

        CheckPaste();
    }

    private void KeyboardVisibilityHandler(bool v)
    {
        // When the on-screen keyboard hides, the input is deselected; showing it does nothing
        // here.
        if (!v)
        {
            _input.OnDeselectEvent(false);
        }
    }

    public override void Clean()
    {
        base.Clean();

        _input = null;

        KeyboardWrapper.Instance.VisibleChanged -= KeyboardVisibilityHandler;
        CoreBase.Game.ApplicationFocus -= ApplicationFocusHandler;
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        // Example: input "ABC" gives CanSubmit true and CanPaste false. Empty input with a cached
        // clipboard value "XYZ" gives CanSubmit false and CanPaste true.
        CanSubmit = !string.IsNullOrEmpty(PromoInput);
        
        CanPaste = !string.IsNullOrEmpty(_cachedClipboardData) && string.IsNullOrEmpty(PromoInput);        
    }

    public void Activate()
    {
        // A null or empty code sends nothing to the server.
        if (string.IsNullOrEmpty(PromoInput))
        {
            return;
        }

        CoreBase.Server.Game.SendPromoCode(PromoInput);
    }

    private void ApplicationFocusHandler(bool focus)
    {
        // Losing focus is ignored; only regaining focus re-reads the clipboard, which may have
        // changed in the meantime.
        if (!focus)
        {
            return;
        }

        CheckPaste();
    }

    private void CheckPaste()
    {
        // The handler is attached before the request, so a reply raised during RequestPaste is
        // still caught.
        KeyboardWrapper.Instance.Paste += CheckPasteHandler;
        KeyboardWrapper.Instance.RequestPaste();
    }

    private void CheckPasteHandler(string data)
    {
        // Detaching first keeps each request to a single update of the cached value.
        KeyboardWrapper.Instance.Paste -= CheckPasteHandler;

        _cachedClipboardData = data;
    }
}
