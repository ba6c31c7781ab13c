/*
 * Shows one text block whose reported height follows its rendered text, so a parent layout can
 * size it. The prefab falls back to the plain description when a null or empty name is passed. A
 * subclass sets _textPadding to add height around the text.
 */
using EZData;
using UnityEngine;

public class MaintenanceDescription : DynamicControl
{
    /// <summary>
    /// Extra height added to the measured text; it is zero unless a subclass sets it.
    /// </summary>
    protected int _textPadding;
	public MaintenanceDescription(string text, string prefab = null) : base(!string.IsNullOrEmpty(prefab) ? prefab : "Maintenance/Description")
	{
		this.Text = text;
	}

    readonly Property<string> _privateTextProperty = new Property<string>();
    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get
        {
            // Measures the child named "text" through NGUI widget bounds, adds the padding,
            // rounds, and bumps an odd result up to even. For example, a text height of 30.4 with
            // padding 47 rounds 77.4 to 77, then becomes 78. Width is reported as 0.
            var text = Instance.transform.Find("text");
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(text);
            int h = Mathf.RoundToInt(bounds.size.y + _textPadding);
            if (h % 2 == 1) ++h;

            return new Point(0, h, 0);
        }
    }
}
