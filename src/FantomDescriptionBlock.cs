/*
 * A dialog content block that exposes its main text, title and close-button text as EZData
 * properties for its prefab to bind. It fills the main text from two localized message parts when
 * its controls are created. It reports a preferred height measured from the laid-out MainText
 * widget, and Cancel steps back through PanelManager.
 */
using UnityEngine;

internal class FantomDescriptionBlock : DynamicControl
{
    #region Locals
    
    private int _substate;
    #endregion

    #region Properties

    private readonly EZData.Property<string> _privateMainTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateTitleLabelProperty = new EZData.Property<string>();
    
    private readonly EZData.Property<string> _privateCloseButtonTextProperty = new EZData.Property<string>();

    #endregion

    public FantomDescriptionBlock(int substate) : base("Fantom/FantomDescriptionBlock")
	{
        this._substate = substate;
	}
    
	/// <summary>
	/// Bindable property behind MainText; the plain accessor below reads and writes through it.
	/// </summary>
	public EZData.Property<string> MainTextProperty
    {
		get
		{
			return this._privateMainTextProperty;
		}
	}

    public string MainText
    {
		get
		{
			return this.MainTextProperty.GetValue();
		}
		set
		{
			this.MainTextProperty.SetValue(value);
		}
	}
	
	public EZData.Property<string> TitleLabelProperty
    {
		get
		{
			return this._privateTitleLabelProperty;
		}
	}

    public string TitleLabel
    {
		get
		{
			return this.TitleLabelProperty.GetValue();
		}
		set
		{
			this.TitleLabelProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CloseButtonTextProperty
    {
		get
		{
			return this._privateCloseButtonTextProperty;
		}
	}

    public string CloseButtonText
    {
		get
		{
			return this.CloseButtonTextProperty.GetValue();
		}
		set
		{
			this.CloseButtonTextProperty.SetValue(value);
		}
	}
	
	/// <summary>
	/// Measures MainText's bounds relative to the content root and passes the rounded height as the
	/// "height" parameter before the base size is computed, so the block grows with its text.
	/// </summary>
	public override Point PreferableSize
    {
		get
		{
			Transform child = this.ContentTransform.Find("MainText");
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.ContentTransform, child);
			this._preferableSizeController.SetParameter("height", Mathf.RoundToInt(bounds.size.y));
			return base.PreferableSize;
		}
	}
	
    public void Cancel()
    {
		PanelManager.Back();
	}
	
    protected override void CreateControls()
    {
		base.CreateControls();
		// The two message parts are separated by a blank line.
		this.MainText = Language.Message.FantomItemDescriptionPart1 + "\n\n" +  Language.Message.FantomItemDescriptionPart2;
		this.CloseButtonText = Language.Common.Close;
	}
}
