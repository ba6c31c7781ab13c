/*
 * Creates the Common/WarningControl with IsFlexibleWidth set. Its caption is held in an EZData
 * string property, and WarningCaption only reads and writes that property.
 */
using EZData;

/// <summary>A warning line in a dialog.</summary>
public class WarningControl : DynamicControl
{
	private readonly Property<string> _privateWarningCaptionProperty = new Property<string>();

	public WarningControl()
		: base("Common/WarningControl")
	{
		IsFlexibleWidth = true;
	}

	public Property<string> WarningCaptionProperty { get { return _privateWarningCaptionProperty; } }
	public string WarningCaption { get { return WarningCaptionProperty.GetValue(); } set { WarningCaptionProperty.SetValue(value); } }
}
