/*
 * Builds a dialog for editing the alliance description. The dialog adds a caption and a content
 * control resolved through IoCSetup. The content fills its bound properties from the current
 * alliance and from localized strings. It then finds the scroll view, clip panel and input inside
 * its widget and subscribes to the input's Changed event. Each frame, CheckLabel keeps the input's
 * collider at least LineCount lines tall, or as tall as the label once the text needs scrolling.
 * Each text change scrolls the view so the caret stays visible. Apply sends the text to the server
 * unless it is longer than 500 characters.
 */
using System;
using UnityEngine;
using EZData;

public class AllianceChangeDescriptionDialog : DynamicDialog
{
    /// <summary>
    /// Default dialog size is 568 by 587; the second constructor takes any size.
    /// </summary>
    public AllianceChangeDescriptionDialog()
        : base("EmptyDialogWithShading", new Point(568, 587))
    {
    }

    public AllianceChangeDescriptionDialog(int width, int height)
        : base("EmptyDialogWithShading", new Point(width, height))
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Add caption.
        DialogCaptionControl caption = new DialogCaptionControl();
        // The caption text is read from the panel data under "caption", which whoever opens the
        // dialog sets.
        caption.Text = this.Data.Get<string>("caption");
        caption.CloseButtonVisible = true;
        AddChild(caption);

        // Add content.
        AddChild(IoCSetup.Resolve<AllianceChangeDescriptionDialogContent>());
    }
}

public class AllianceChangeDescriptionDialogContent : AllianceChangeInfoControl
{
    private UIInputEx _inputEx;
    private UILabel _label;
    private BoxCollider _collider;
    private UIScrollView _scroll;
    private UIPanel _scrollPanel;

    readonly EZData.Property<string> _privateShortMessageProperty = new EZData.Property<string>();
    readonly EZData.Property<string> _privateMessageInputProperty = new EZData.Property<string>();
    readonly EZData.Property<string> _privateSendButtonTextProperty = new EZData.Property<string>();
    readonly EZData.Property<string> _privateCloseButtonTextProperty = new EZData.Property<string>();

    /// <summary>
    /// Number of text lines the input shows before it needs scrolling; with a line height of 20 the
    /// threshold is 140 units. Both the collider sizing and IsScrollRequired use it.
    /// </summary>
    public int LineCount = 7;

    public AllianceChangeDescriptionDialogContent()
        : base("AlliancePanel/AllianceChangeDescriptionDialogContent")
    {
    }

    public EZData.Property<string> ShortMessageProperty { get { return _privateShortMessageProperty; } }
    public string ShortMessage
    {
        get { return ShortMessageProperty.GetValue(); }
        set { ShortMessageProperty.SetValue(value); }
    }

    public EZData.Property<string> MessageInputProperty { get { return _privateMessageInputProperty; } }
    public string MessageInput
    {
        get { return MessageInputProperty.GetValue(); }
        set { MessageInputProperty.SetValue(value); }
    }

    public EZData.Property<string> SendButtonTextProperty { get { return _privateSendButtonTextProperty; } }
    public string SendButtonText
    {
        get { return SendButtonTextProperty.GetValue(); }
        set { SendButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<string> CloseButtonTextProperty { get { return _privateCloseButtonTextProperty; } }
    public string CloseButtonText
    {
        get { return CloseButtonTextProperty.GetValue(); }
        set { CloseButtonTextProperty.SetValue(value); }
    }

    public void SendButtonClick()
    {
        // A message over 500 characters is refused with an alert whose close handler is
        // PanelManager.Back; nothing is sent. A message of exactly 500 characters passes.
        if (MessageInput.Length > 500)
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.MaximumLengthOfMessageNoMoreThan500symbols,
                PanelManager.Back,
                Language.Common.Close);
            return;
        }

        // The request is sent and the dialog is left without waiting for a server reply.
        CoreBase.Server.Alliance.ChangeDescription(MessageInput);
        PanelManager.Back();
    }

    public void CloseButtonClick()
    {
        PanelManager.Back();
    }

    private bool IsScrollRequired
    {
        get
        {
            // True once the laid-out label is taller than LineCount lines; e.g. a line height of
            // 20 with 7 lines gives 140, so a 160-tall label needs scrolling.
            return _label.height > _label.lineHeight * LineCount;
        }
    }

    /// <summary>
    /// Virtual so a subclass can supply a different hint text.
    /// </summary>
    protected virtual void InitShortMessage()
    {
        ShortMessage = Language.Alliance_PlayerIn_ChangeDescription_Screen.DescriptionOfClanUpTo50Symbols;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;

        InitShortMessage();
        // The input starts with the alliance's current description.
        MessageInput = CoreBase.Game.User.Alliance.Description;
        SendButtonText = Language.Common.Apply;
        CloseButtonText = Language.Common.Cancel;

        // These lookups include inactive children and take the first component of each type.
        _scroll = this.UIWidget.GetComponentsInChildren<UIScrollView>(true)[0];
        if (_scroll == null)
            return;

        _scrollPanel = this.UIWidget.GetComponentsInChildren<UIPanel>(true)[0];
        _inputEx = this.UIWidget.GetComponentsInChildren<UIInputEx>(true)[0];

        // Every edit to the input runs ChangedHandler, which keeps the caret in view.
        _inputEx.Changed += ChangedHandler;
        _label = _inputEx.GetComponent<UILabel>();
        _collider = _inputEx.GetComponent<BoxCollider>();

        // The box is made LineCount times the label's current height, and its centre moves down by
        // half that height so the box hangs below the input's origin; e.g. a height of 30 gives a
        // 210-tall box centred at -105.
        _collider.size = new Vector3(_label.width, _label.height * LineCount);
        _collider.center = new Vector3(_collider.center.x, (_label.height * LineCount / 2) * -1);
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // Runs each frame so the collider follows the label as it grows or shrinks with the text.
        if (!CheckLabel())
            return;
    }

    /// <summary>
    /// Handles two cases. A label shorter than LineCount lines keeps a collider at least LineCount
    /// line heights tall. A label that needs scrolling gets a collider exactly its height, and the
    /// clip panel re-anchors. Returns true only in the second case.
    /// </summary>
    private bool CheckLabel()
    {
        if (_label != null && _label.height < _label.lineHeight * LineCount)
        {
            // This branch only grows the box; a collider that is already tall enough is left
            // alone.
            if (_collider.size.y < _label.lineHeight * LineCount)
            {
                _collider.size = new Vector3(_label.width, _label.lineHeight * LineCount);
                _collider.center = new Vector3(_collider.center.x, (_collider.size.y / 2) * -1);
            }
        }
        if (_label != null && IsScrollRequired)
        {
            _collider.size = new Vector3(_label.width, _label.height);
            _collider.center = new Vector3(_collider.center.x, (_label.height / 2) * -1);
            _scrollPanel.UpdateAnchors();
            return true;
        }

        return false;
    }

    private void ChangedHandler(object sender, EventArgs e)
    {
        // Bounds are recomputed first so that the drag amounts below match the new text height.
        _scroll.ResetBounds();

        // With the caret at the end, the view jumps to the bottom (vertical drag amount 1). The
        // amount is set once without and once with scroll bar update.
        if (_inputEx.IsSelectionAtEnd())
        {           
            _scroll.SetDragAmount(0, 1, false);
            _scroll.SetDragAmount(0, 1, true);
            return;
        }

        // fpos + fpos2 works out to -pos.y, and fpos - fpos2 to -pos.y minus one line height; e.g.
        // pos.y of -100 with a line height of 20 gives 100 and 80. Each point is tested against
        // the clip region's y offset, and the first one out of view is scrolled to.
        Vector2 pos = _inputEx.GetSelectionPosition();

        float fpos = -pos.y - (_inputEx.label.lineHeight / 2);
        float fpos2 = (_inputEx.label.lineHeight * 0.5f);

        if (!_scroll.IsPointVisible(fpos + fpos2 - _scrollPanel.baseClipRegion.y))
        {
            Scroll(-(fpos + fpos2), true);
        }
        else if (!_scroll.IsPointVisible(fpos - fpos2 - _scrollPanel.baseClipRegion.y))
        {
            Scroll(-(fpos - fpos2), false);
        }
    }

    /// <summary>
    /// Turns a content coordinate into a vertical drag amount. The point shifts by half the clip
    /// height (added when isTop, subtracted otherwise). It is then mapped linearly from [half,
    /// label height - half] to 0..1, with that range widened by the clip softness under soft
    /// clipping, and clamped. E.g. clip height 200, label height 600 and point 200 with isTop give
    /// 300, min 100, max 500, percent 0.5.
    /// </summary>
    private void Scroll(float point, bool isTop)
    {
        Bounds bounds = _scroll.bounds;
        Vector4 clip = _scrollPanel.finalClipRegion;
        var half = clip.w * 0.5f;
        point += (isTop ? half : -half);

        var min = half;
        var max = _inputEx.label.height - half;
        if (_scrollPanel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            min -= _scrollPanel.clipSoftness.y;
            max += _scrollPanel.clipSoftness.y;
        }

        var percent = (point - min) / (max - min);
        percent = Mathf.Clamp01(percent);
        _scroll.SetDragAmount(0, percent, false);
        _scroll.SetDragAmount(0, percent, true);
    }    
}
