/*
 * Fills an alert's body from the AlertDialogData stored under AlertDialogData.Key in the panel's
 * Data when its controls are built. Both buttons go through Run. Each button looks the alert up
 * again at click time, and a button whose action is null closes the parent panel. With no alert
 * data the texts stay unset, Yes goes back and opens the bank, and No closes the panel.
 */
using System;

/// <summary>
/// The body of an alert: its text, an optional warning line and the two buttons. The texts and
/// actions come from the PanelManager.AlertDialogData of the panel; a panel without one (the
/// not-enough-money dialog) sends Yes to the bank and No back.
/// </summary>
public class AlertContentElements : DynamicControl
{
	/// <summary>
	/// Set once per instance; when false, the warning line stays hidden even if the alert has a
	/// warning message.
	/// </summary>
	private readonly bool _warningVisible;

	/// <summary>
	/// Default prefab, with the warning line allowed.
	/// </summary>
	public AlertContentElements()
		: this("AlertContentElements", true)
	{
	}

	public AlertContentElements(string prefabName, bool warningVisible)
		: base(prefabName)
	{
		_warningVisible = warningVisible;
	}

	readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
	public EZData.Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text
	{
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}

	readonly EZData.Property<string> _privateWarningTextProperty = new EZData.Property<string>();
	public EZData.Property<string> WarningTextProperty { get { return _privateWarningTextProperty; } }
	public string WarningText
	{
		get { return WarningTextProperty.GetValue(); }
		set { WarningTextProperty.SetValue(value); }
	}

	readonly EZData.Property<bool> _privateWarningVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> WarningVisibleProperty { get { return _privateWarningVisibleProperty; } }
	public bool WarningVisible
	{
		get { return WarningVisibleProperty.GetValue(); }
		set { WarningVisibleProperty.SetValue(value); }
	}

	readonly EZData.Property<string> _privateYesTextProperty = new EZData.Property<string>();
	public EZData.Property<string> YesTextProperty { get { return _privateYesTextProperty; } }
	public string YesText
	{
		get { return YesTextProperty.GetValue(); }
		set { YesTextProperty.SetValue(value); }
	}

	readonly EZData.Property<bool> _privateYesVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> YesVisibleProperty { get { return _privateYesVisibleProperty; } }
	public bool YesVisible
	{
		get { return YesVisibleProperty.GetValue(); }
		set { YesVisibleProperty.SetValue(value); }
	}

	readonly EZData.Property<string> _privateNoTextProperty = new EZData.Property<string>();
	public EZData.Property<string> NoTextProperty { get { return _privateNoTextProperty; } }
	public string NoText
	{
		get { return NoTextProperty.GetValue(); }
		set { NoTextProperty.SetValue(value); }
	}

	private PanelManager.AlertDialogData Alert
	{
		// Null when the panel has no Data; otherwise whatever Data.Get returns for the key.
		get { return Data != null ? Data.Get<PanelManager.AlertDialogData>(PanelManager.AlertDialogData.Key) : null; }
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		var alert = Alert;
		// Without alert data the bound texts keep their defaults.
		if (alert == null)
		{
			return;
		}
		Text = alert.Text;
		WarningText = alert.WarningMessage;
		// Example: a subclass built with warningVisible false never shows the line; with true, an
		// empty or null message still hides it.
		WarningVisible = _warningVisible && !string.IsNullOrEmpty(alert.WarningMessage);
		YesText = alert.YesText;
		// HideYesButton true leaves only the No button visible.
		YesVisible = !alert.HideYesButton;
		NoText = alert.NoText;
	}

	public void YesClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		var alert = Alert;
		if (alert == null)
		{
			PanelManager.Back();
			PanelManager.OpenBank();
			return;
		}
		Run(alert.YesAction);
	}

	public void NoClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close");
		var alert = Alert;
		// With no alert data this passes null, so Run closes the parent panel.
		Run(alert != null ? alert.NoAction : null);
	}

	/// <summary>An alert without an action for the button just closes.</summary>
	private void Run(Action action)
	{
		// A set action owns the closing: Run does not close the panel after calling it, so actions
		// such as PanelManager.Back must close it themselves.
		if (action != null)
		{
			action();
		}
		else
		{
			PanelManager.Close(ParentPanel);
		}
	}
}
