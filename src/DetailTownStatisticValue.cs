/*
 * A statistic row that adds a bindable text Value to the base row; callers pass the value already
 * formatted as a string.
 */
using EZData;

public class DetailTownStatisticValue : DetailTownStatisticItem {
	private readonly Property<string> _privateValueProperty = new Property<string>();
	public Property<string> ValueProperty
	{
		get { return this._privateValueProperty; }
	}

	public string Value
	{
		get { return this.ValueProperty.GetValue(); }
		set { this.ValueProperty.SetValue(value); }
	}

	public DetailTownStatisticValue(int index, string caption, string value, string detail = null, string prfabName = "DetailTownStatisticValue")
		: base(index, caption, detail, prfabName) {
		this.Value = value;
	}
}
