/*
 * Separator row in the statistics list; its label is the caption passed in, set in the constructor
 * before controls are created.
 */
using EZData;

public class StatisticsSeparator : DynamicControl
{
	private readonly Property<string> _privateLabelProperty = new Property<string>();
	public Property<string> LabelProperty
	{
		get
		{
			return _privateLabelProperty;
		}
	}
	public string Label
	{
		get
		{
			return LabelProperty.GetValue();
		}
		set
		{
			LabelProperty.SetValue(value);
		}
	}

	public StatisticsSeparator(string caption) : base("BuildingsPanel/Castle/TownStatisticsItemSepatator")
	{
		Label = caption;
	}
}
