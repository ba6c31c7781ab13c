/*
 * Base control for one statistics row. The prefab is loaded from the castle statistic-items
 * folder, and caption, detail, background sprite, text alpha and a second-header flag are exposed
 * as bindable EZData properties.
 */
using EZData;

public class DetailTownStatisticItem : DynamicControl {
	private readonly Property<string> _privateCaptionProperty = new Property<string>();
	public Property<string> CaptionProperty
	{
		get { return this._privateCaptionProperty; }
	}

	public string Caption
	{
		get { return this.CaptionProperty.GetValue(); }
		set { this.CaptionProperty.SetValue(value); }
	}

	private readonly Property<string> _privateDetailProperty = new Property<string>();
	public Property<string> DetailProperty
	{
		get { return this._privateDetailProperty; }
	}

	public string Detail
	{
		get { return this.DetailProperty.GetValue(); }
		set { this.DetailProperty.SetValue(value); }
	}

	private readonly Property<string> _privateBackSpriteProperty = new Property<string>();
	public Property<string> BackSpriteProperty
	{
		get { return this._privateBackSpriteProperty; }
	}

	public string BackSprite
	{
		get { return this.BackSpriteProperty.GetValue(); }
		set { this.BackSpriteProperty.SetValue(value); }
	}

	private readonly Property<float> _privateTextAlphaProperty = new Property<float>();
	public Property<float> TextAlphaProperty
	{
		get { return this._privateTextAlphaProperty; }
	}

	public float TextAlpha
	{
		get { return this.TextAlphaProperty.GetValue(); }
		set { this.TextAlphaProperty.SetValue(value); }
	}
	private readonly Property<bool> _privateIsHeader2Property = new Property<bool>();
	public Property<bool> IsHeader2Property
	{
		get { return this._privateIsHeader2Property; }
	}

	public bool IsHeader2
	{
		get { return this.IsHeader2Property.GetValue(); }
		set { this.IsHeader2Property.SetValue(value); }
	}

	public DetailTownStatisticItem(int index, string caption, string detail, string prfabName)
		: base(string.Format("BuildingsPanel/Castle/StatisticItems/{0}", prfabName)) {
		this.Caption = caption;
		this.Detail = detail;

		// The background alternates by index parity: index 4 gets back_dark_line and index 5 gets
		// back_build_transporation.
		this.BackSprite = index % 2 == 0 ? "back_dark_line" : "back_build_transporation";
		// Text starts fully opaque; IsHeader2 stays at the bool default, false.
		this.TextAlpha = 1;
	}
}
