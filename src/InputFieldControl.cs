/*
 * A text input control with mark-insert and send buttons, whose background grows with the typed
 * text and whose preferred height includes the on-screen keyboard. CreateControls looks up the
 * child widgets and seeds the cached sizes through CheckState. Each frame, FrameUpdate calls
 * CheckState again and asks the parent to relayout only when the preferred height or the label
 * height has changed. Sending raises Clicked with the trimmed text and then clears the field.
 * Hiding the control or cleaning it up deselects the input or hides the keyboard.
 */
using UnityEngine;
using EZData;

public class InputFieldControl : DynamicControl
{
	/// <summary>
	/// A null or empty prefab name falls back to the "InputFieldEx" prefab.
	/// </summary>
	public InputFieldControl(string prefabName = null)
		: base(string.IsNullOrEmpty(prefabName) ? "InputFieldEx" : prefabName)
	{
		CurrentText = string.Empty;
	}

	private readonly Property<string> _privateCurrentTextProperty = new Property<string>();
	public Property<string> CurrentTextProperty
	{
		get { return _privateCurrentTextProperty; }
	}
	public string CurrentText
	{
		get { return CurrentTextProperty.GetValue(); }
		set { CurrentTextProperty.SetValue(value); }
	}

	protected UIWidget _background;

	private UIInputEx _input;

	private UILabelEx _label;

	private UIWidget _plusButton;

	private UIWidget _sendButton;

	private int _lastLabelHeight;
	private int _lastKeyboardHeight;

	public event ParameterHandler<string> Clicked;

	public event EmptyHandler AddMarkClicked;

	public void AddMarkClick()
	{
		if (AddMarkClicked != null)
		{
			AddMarkClicked();
		}
	}

	/// <summary>
	/// The text is cleared even when no handler is subscribed.
	/// </summary>
	public virtual void SendClicked()
	{
		if (Clicked != null)
		{
			Clicked(CurrentText.Trim());
		}
		CurrentText = string.Empty;
	}

	/// <summary>
	/// True once the label is taller than LineCount lines.
	/// </summary>
	private bool IsScrollRequired
	{
		get { return (_label.height > _label.lineHeight * LineCount); }
	}

	/// <summary>
	/// The label height, capped at LineCount lines; for example, a line height of 20 with 5 lines
	/// caps it at 100, so a 140-high label gives 100. With a zero line height, the raw label height
	/// is returned uncapped.
	/// </summary>
	protected int LabelHeight
	{
		get
		{
			int height = _label.height;
			if (Mathf.Approximately(_label.lineHeight, 0.0f))
			{
				return height;
			}
			return (int)Mathf.Min(height, _label.lineHeight * LineCount);
		}
	}

	public virtual int LineCount
	{
		get { return 5; }
	}

    /// <summary>
    /// The background height plus the keyboard height divided by the panel scale, which converts it
    /// to UI units; for example, a background of 92, a keyboard of 600 and a scale of 2 give 392.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            int height = _background.height + (int)(KeyboardWrapper.Instance.KeyboardHeight / PanelManager.Instance.Scale);
            return new Point(0, height, 0);
        }
    }

	public int CharacterLimit
	{
		get
		{
			// Zero until CreateControls has found the input.
			return (_input != null) ? _input.characterLimit : 0;
		}
	}

	public override void Clean()
	{
		base.Clean();
		KeyboardWrapper.Instance.Hide();
	}

	public void AddMark(Point p)
	{
		// Returns when the input is missing or destroyed.
		if (!(bool)_input) return;

		// Wraps the coordinates and their display string in mp markup, padded with spaces, and
		// inserts it into the input.
		var mark = string.Format(" [mp={0}:{1}:{2}]{3}[/mp] ", p.X, p.Y, p.Z, Helper.CoordToUIString(p, true));

		_input.Insert(mark);
	}

	public void Deactivate()
	{
		if (_input)
			_input.OnDeselectEvent(false);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_background = UIWidget.transform.Find("Tiles/Background").GetComponentsInChildren<UIWidget>(true)[0];
		_input = UIWidget.GetComponentsInChildren<UIInputEx>(true)[0];
		_label = _input.GetComponent<UILabelEx>();
		_plusButton = UIWidget.transform.Find("Tiles/AddMark").GetComponent<UIWidget>();
		_sendButton = UIWidget.transform.Find("Tiles/Send").GetComponent<UIWidget>();

		// Seeds the cached heights so that the first FrameUpdate reports only real changes.
		CheckState();
	}
	
	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		var panel = ParentPanel;
		if (panel == null)
		{
			return;
		}
		// The parent is relaid out only when something changed, which avoids a layout pass on
		// every frame.
		if (!CheckState())
		{
			return;
		}
		Parent.Update();
	}

	protected virtual void UpdateBackgroundHeight()
	{
		_background.height = LabelHeight + 30;
	}

	/// <summary>
	/// Returns true when the preferred height or the label height differs from its cached value.
	/// _lastKeyboardHeight holds the whole preferred height, not only the keyboard part.
	/// PreferableSize is read before the background is resized here, so a resize shows up as a size
	/// change on the next frame.
	/// </summary>
	private bool CheckState()
	{
		var updateNeed = false;
		var size = PreferableSize;
		if (size.Y != _lastKeyboardHeight)
		{
			_lastKeyboardHeight = size.Y;
			updateNeed = true;
		}
		if (_label != null && _label.height != _lastLabelHeight)
		{
			CoreBase.Log("CheckState: last height {0}, height {1}, label height {2}", _lastLabelHeight, _label.height, LabelHeight);
			_lastLabelHeight = _label.height;
			// The background is resized first and the buttons are re-anchored afterwards, so they
			// follow the new size.
			UpdateBackgroundHeight();
			updateNeed = true;
			_plusButton.UpdateAnchors();
			_sendButton.UpdateAnchors();
		}
		return updateNeed;
	}

    public override void SetWeakVisible(bool visible)
    {
        base.SetWeakVisible(visible);
        if (!visible)
        {
            Deactivate();
        }
    }
}
