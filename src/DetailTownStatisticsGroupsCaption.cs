/*
 * A caption-only control that shows one bindable text line. It loads its prefab from the same
 * castle statistic-items folder as the rows.
 */
using EZData;

public class DetailTownStatisticsGroupsCaption : DynamicControl {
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

	public DetailTownStatisticsGroupsCaption(string caption, string prefabName = "DetailTownStatisticsGroupsCaption")
		: base(string.Format("BuildingsPanel/Castle/StatisticItems/{0}", prefabName)) {
		this.Caption = caption;
	}
}
