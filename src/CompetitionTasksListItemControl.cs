/*
 * Shows one competition rule as a row: the localized title of the rule type and its point value.
 * Both inputs are fixed at construction and written once to the bound Title and Points properties
 * in CreateControls.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionTasksListItemControl : DynamicControl
{
	private readonly CompetitionRuleType _ruleType;
	private readonly int _ruleValue;

	public CompetitionTasksListItemControl(CompetitionRuleType ruleType, int ruleValue)
		: base("Competitions/CompetitionTasksListItemControl")
	{
		_ruleType = ruleType;
		_ruleValue = ruleValue;
	}

	#region Properties

	private readonly Property<string> _privateTitleProperty = new Property<string>();
	public Property<string> TitleProperty
	{
		get { return _privateTitleProperty; }
	}
	public string Title
	{
		get { return TitleProperty.GetValue(); }
		set { TitleProperty.SetValue(value); }
	}

	private readonly Property<string> _privatePointsProperty = new Property<string>();
	public Property<string> PointsProperty
	{
		get { return _privatePointsProperty; }
	}
	public string Points
	{
		get { return PointsProperty.GetValue(); }
		set { PointsProperty.SetValue(value); }
	}

	#endregion

	#region Logic

	protected override void CreateControls()
	{
		base.CreateControls();

		Title = LanguageHelper.GetCompetitionRuleType(_ruleType);

		// Points holds text rather than a number: the rule value is formatted through
		// Helper.FormatNumberWithSeparator with "," as the separator.
		Points = Helper.FormatNumberWithSeparator(_ruleValue, ",", false);
	}

	#endregion
}
