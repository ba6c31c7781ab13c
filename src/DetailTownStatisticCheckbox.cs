/*
 * A statistic row that shows a true/false value through a bindable EZData property, alongside the
 * caption, detail text and alternating background it inherits from DetailTownStatisticItem.
 */
using EZData;

public class DetailTownStatisticCheckbox : DetailTownStatisticItem {
	private readonly Property<bool> _privateValueProperty = new Property<bool>();

	public DetailTownStatisticCheckbox(int index, string caption, bool value, string detail = null, string prfabName = "DetailTownStatisticCheckbox")
		: base(index, caption, detail, prfabName) {
		this.Value = value;
	}

	public Property<bool> ValueProperty
	{
		get { return this._privateValueProperty; }
	}

	public bool Value
	{
		get { return this.ValueProperty.GetValue(); }
		set { this.ValueProperty.SetValue(value); }
	}
}
