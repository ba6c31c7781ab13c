/*
 * Button control that raises Clicked on Click and caches its preferred size.
 */
using UnityEngine;
using EZData;

public class CommonButton : DynamicControl
{
    private Point originalSize;

    public CommonButton(string prefab, string text = null, bool sideCornersVisible = true) : base(prefab)
	{
        // Null or empty text leaves Text unset. Every button starts enabled.
        if (!string.IsNullOrEmpty(text)) Text = text;
	    SideCornersVisible = sideCornersVisible;
        Enabled = true;
    }

	public event EmptyHandler Clicked;

	private readonly Property<string> _privateTextProperty = new Property<string>();
	public Property<string> TextProperty
	{
		get
		{
			return _privateTextProperty;
		}
	}
	public string Text
	{
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateSideCornersVisibleProperty = new Property<bool>();
    public Property<bool> SideCornersVisibleProperty
    {
        get { return _privateSideCornersVisibleProperty; }
    }
    public bool SideCornersVisible
    {
        get { return SideCornersVisibleProperty.GetValue(); }
        set { SideCornersVisibleProperty.SetValue(value); }
    }

	private readonly Property<bool> _privateEnabledProperty = new Property<bool>();
	public Property<bool> EnabledProperty
	{
		get
		{
			return _privateEnabledProperty;
		}
	}
	public bool Enabled
	{
		get { return EnabledProperty.GetValue(); }
		set { EnabledProperty.SetValue(value); }
	}

    public void Click()
	{
		// With no subscribers the click is ignored.
		if (Clicked != null)
		{
			Clicked();
		}
	}
	
	public override Point PreferableSize
	{
		// The first size measured while both Visible and WeakVisible are true is cached and
		// returned from then on. While hidden, an empty Point is returned and nothing is cached,
		// so a button first measured while hidden is still measured once it is shown.
		get
		{
			if (originalSize != null) return originalSize;

			if (!Visible || !WeakVisible) return new Point();

			originalSize = base.PreferableSize;
			return originalSize;
		}
	}
}
