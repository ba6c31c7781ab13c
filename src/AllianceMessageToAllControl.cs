//Alliance/Windows/Controls/AllianceMessageToAllControl.cs

using System;
using Data;
using EZData;
using UnityEngine;

/// <summary>
/// Form for sending one message to every clan member. Subject and body live in bindable properties,
/// and SendButtonClick validates them before calling the server. The control shrinks to make room
/// for the on-screen keyboard, and it scrolls the message area to keep the caret in view.
/// </summary>
public class AllianceMessageToAllControl : DynamicControl
{
    /// <summary>
    /// Found in CreateControls under the "MessageBlock" child. If the child, its scroll view or its
    /// input is missing, lookup stops early and Changed is never subscribed.
    /// </summary>
    protected UIInputEx _input;
    protected Transform _messageBlock;
    protected UIScrollView _scroll;
    /// <summary>
    /// Set to 450 and 672 in the constructor. ChangedHandler resizes the input's collider only once
    /// the label is taller than MinFieldHeight.
    /// </summary>
    protected int MinFieldHeight;
    protected int MinFieldWidth;

    /// <summary>
    /// Keyboard height, in screen pixels, as of the last frame it changed. PreferableSize divides
    /// it by the panel scale.
    /// </summary>
    protected int LastKeyboardHeight;

    private readonly Property<string> _privateTitleProperty = new Property<string>();

    private readonly Property<string> _privateWhomBlockTitleProperty = new Property<string>();
    private readonly Property<string> _privateWhomBlockTextProperty = new Property<string>();

    private readonly Property<string> _privateThemeBlockTitleProperty = new Property<string>();
    private readonly Property<string> _privateThemeBlockTextProperty = new Property<string>();

    private readonly Property<string> _privateMessageBlockTitleProperty = new Property<string>();
    private readonly Property<string> _privateMessageBlockTextProperty = new Property<string>();

    private readonly Property<string> _privateSendButtonTitleProperty = new Property<string>();
    private readonly Property<string> _privateCancelButtonTitleProperty = new Property<string>();

    public AllianceMessageToAllControl()
        : base("AlliancePanel/AllianceMessageToAllControl")
    {
        MinFieldHeight = 450;
        MinFieldWidth = 672;
    }

    #region Properties

    public Property<string> TitleProperty { get { return _privateTitleProperty; } }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public Property<string> WhomBlockTitleProperty { get { return _privateWhomBlockTitleProperty; } }

    public string WhomBlockTitle
    {
        get { return WhomBlockTitleProperty.GetValue(); }
        set { WhomBlockTitleProperty.SetValue(value); }
    }

    public Property<string> WhomBlockTextProperty { get { return _privateWhomBlockTextProperty; } }

    public string WhomBlockText
    {
        get { return WhomBlockTextProperty.GetValue(); }
        set { WhomBlockTextProperty.SetValue(value); }
    }

    public Property<string> ThemeBlockTitleProperty { get { return _privateThemeBlockTitleProperty; } }

    public string ThemeBlockTitle
    {
        get { return ThemeBlockTitleProperty.GetValue(); }
        set { ThemeBlockTitleProperty.SetValue(value); }
    }

    public Property<string> ThemeBlockTextProperty { get { return _privateThemeBlockTextProperty; } }

    public string ThemeBlockText
    {
        get { return ThemeBlockTextProperty.GetValue(); }
        set { ThemeBlockTextProperty.SetValue(value); }
    }

    public Property<string> MessageBlockTitleProperty { get { return _privateMessageBlockTitleProperty; } }

    public string MessageBlockTitle
    {
        get { return MessageBlockTitleProperty.GetValue(); }
        set { MessageBlockTitleProperty.SetValue(value); }
    }

    public Property<string> MessageBlockTextProperty { get { return _privateMessageBlockTextProperty; } }

    public string MessageBlockText
    {
        get { return MessageBlockTextProperty.GetValue(); }
        set { MessageBlockTextProperty.SetValue(value); }
    }

    public Property<string> SendButtonTitleProperty { get { return _privateSendButtonTitleProperty; } }

    public string SendButtonTitle
    {
        get { return SendButtonTitleProperty.GetValue(); }
        set { SendButtonTitleProperty.SetValue(value); }
    }

    public Property<string> CancelButtonTitleProperty { get { return _privateCancelButtonTitleProperty; } }

    public string CancelButtonTitle
    {
        get { return CancelButtonTitleProperty.GetValue(); }
        set { CancelButtonTitleProperty.SetValue(value); }
    }

    #endregion

    #region Commands

    /// <summary>
    /// Checks run in order and stop at the first failure; each failure shows an alert whose button
    /// goes back. The order is: empty body, subject empty or over 40 characters, whitespace-only
    /// subject, whitespace-only body, then any body character that Helper.IsAcceptableSymbolForText
    /// rejects. Only when all checks pass is the message sent and the form closed.
    /// </summary>
    public void SendButtonClick()
    {
        if (MessageBlockText.Length == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.EnterTextOfMessage, PanelManager.Back, Language.Common.Close);
            return;
        }

        // The 40-character limit counts the raw text, spaces included. For example, a subject of
        // two spaces has length 2, passes here, and fails the Trim test below.
        if (ThemeBlockText.Length == 0
            || ThemeBlockText.Length > 40)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.YouHaveToIndicateSubjectOfMessage, PanelManager.Back, Language.Common.Close);
            return;
        }

        var str = ThemeBlockText;
        if (string.IsNullOrEmpty(str.Trim()))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.YouHaveToIndicateSubjectOfMessage, PanelManager.Back, Language.Common.Close);
            return;
        }

        str = MessageBlockText;
        if (string.IsNullOrEmpty(str.Trim()))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.EnterTextOfMessage, PanelManager.Back, Language.Common.Close);
            return;
        }

        // Scans the untrimmed body one char at a time and stops at the first unacceptable one.
        for (int i = 0; i < MessageBlockText.Length; i++)
        {
            char unicode = MessageBlockText[i];
            if (!Helper.IsAcceptableSymbolForText(unicode))
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention,
                    Language.Message.YouEnteredInvalidSymbol, PanelManager.Back, Language.Common.Close);
                return;
            }
        }

        // Subject and body are sent untrimmed, then the form closes itself.
        CoreBase.Server.Alliance.SendAllianceMessage(ThemeBlockText, MessageBlockText);
        PanelManager.Back();
    }

    public void CancelButtonClick()
    {
        PanelManager.Back();
    }

    #endregion

    /// <summary>
    /// Undoes both subscriptions made in CreateControls. _input is checked because CreateControls
    /// may return before subscribing to it.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        if (_input != null)
        {
            _input.Changed -= ChangedHandler;
        }

        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Title = Language.Alliance_PlayerIn_MessageToAllClanParticipants_Screen.SendMessageToAllClanParticipants;

        WhomBlockTitle = Language.Alliance_PlayerIn_MessageToAllClanParticipants_Screen.ToWhom;
        WhomBlockText = Language.Alliance_PlayerIn_MessageToAllClanParticipants_Screen.AllParticipantsOfClan;

        ThemeBlockTitle = Language.Alliance_PlayerIn_MessageToAllClanParticipants_Screen.Subject;
        // Both texts start empty, which is also what the Length checks in SendButtonClick test
        // first.
        ThemeBlockText = string.Empty;

        MessageBlockTitle = Language.Alliance_PlayerIn_MessageToAllClanParticipants_Screen.TextOfMessage;
        MessageBlockText = string.Empty;

        SendButtonTitle = Language.Common.Send;
        CancelButtonTitle = Language.Common.Cancel;

        // Subscribed before the layout lookups, so the subscription exists even when one of them
        // returns early.
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;

        _messageBlock = Instance.transform.Find("MessageBlock");
        if (_messageBlock == null)
        {
            return;
        }

        _scroll = _messageBlock.GetComponentInChildren<UIScrollView>();
        if (_scroll == null)
        {
            return;
        }

        _input = _messageBlock.GetComponentInChildren<UIInputEx>();
        if (_input == null)
        {
            return;
        }

        _input.Changed += ChangedHandler;
    }

    private void SelectedHandler(bool visible)
    {
    }

    /// <summary>
    /// Does nothing while the keyboard height is unchanged. On a change, it stores the new height
    /// and updates Parent and ParentPanel so PreferableSize is read again.
    /// </summary>
    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        var height = KeyboardWrapper.Instance.KeyboardHeight;
        if (height == LastKeyboardHeight)
        {
            return;
        }

        LastKeyboardHeight = height;
        Parent.Update();
        ParentPanel.Update();
    }

    /// <summary>
    /// Keeps the base width. The height is the parent content widget's height minus 90, minus the
    /// keyboard height in panel units. For example, content 900, keyboard 400 pixels and scale 2
    /// give 900 - 90 - 200 = 610.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            return new Point(
                base.PreferableSize.X,
                    Parent.ContentTransform.GetComponent<UIWidget>().height - 90 - (int)(LastKeyboardHeight / PanelManager.Instance.Scale),
                0);
        }
    }

    /// <summary>
    /// Only Remove updates matter here: every panel is closed, this form included. Other update
    /// types are ignored.
    /// </summary>
    private void AllianceChangedHandler(UpdateTypes v)
    {
        if (v == UpdateTypes.Remove)
        {
            PanelManager.CloseAll();
        }
    }

    protected virtual void ChangedHandler(object sender, EventArgs e)
    {
        // Once the text is taller than the minimum, the collider keeps MinFieldWidth and takes the
        // label's height. Its center is half of each size down and right, so the box starts at the
        // label's top-left corner.
        if (_input.label.localSize.y > MinFieldHeight)
        {
            var collider = _input.GetComponentInChildren<BoxCollider>();
            collider.size = new Vector3(MinFieldWidth, _input.label.localSize.y);
            collider.center = new Vector3(MinFieldWidth / 2, -_input.label.localSize.y / 2);
        }

        // Caret at the end: bounds are recomputed, and the drag is set to 0 and then to 1, leaving
        // the view at the bottom of the text.
        if (_input.IsSelectionAtEnd())
        {
            _scroll.ResetBounds();
            _scroll.SetDragAmount(0, 0, false);
            _scroll.SetDragAmount(0, 1, false);
            return;
        }

        // The selection y runs negative down the label. It is flipped to a positive depth and
        // divided by the line height to give a zero-based line index.
        var selectionPosition = _input.GetSelectionPosition();
        selectionPosition.y = -selectionPosition.y;
        var linesCount = (int)(selectionPosition.y / _input.label.lineHeight);

        float selectionTopY = (linesCount + 0.5f) * _input.label.lineHeight;
        float selectionMarginY = _input.label.lineHeight * 0.35f;

        bool r = _scroll.IsPointVisible(selectionTopY + selectionMarginY);
        bool r2 = _scroll.IsPointVisible(selectionTopY - selectionMarginY);

        if (r && r2)
        {
            return;
        }

        var scrollPercent = (linesCount > 0)
            ? ((linesCount + 0.5f) * _input.label.lineHeight / _input.label.height)
            : 0;

        const float MaxPercent = 1f;
        scrollPercent = Mathf.Min(scrollPercent, MaxPercent);

        _scroll.SetDragAmount(0, scrollPercent, false);
    }
}
