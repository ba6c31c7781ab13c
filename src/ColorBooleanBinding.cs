/*
 * Colors an NGUI widget from a bound bool. The value XOR Invert selects trueColor or falseColor.
 * The widget is then toggled off and on, so its final enabled state is unchanged.
 */
using UnityEngine;
using EZData;

public class ColorBooleanBinding : CustomBindingTemplate<bool>
{
	private UIWidget _widget;

	public bool Invert;
	public Color trueColor;
	public Color falseColor;

	protected UIWidget Widget
	{
		// Looked up once, on first access, and then cached.
		get { return _widget = _widget ?? GetComponent<UIWidget>(); }
	}

	protected override void ApplyNewValue(bool newValue)
	{
		// Example: with Invert set and newValue true, value is false, so falseColor is used.
		bool value = newValue ^ Invert;
		Widget.color = value ? trueColor : falseColor;

		Widget.enabled = !Widget.enabled;
		Widget.enabled = !Widget.enabled;
	}
}
