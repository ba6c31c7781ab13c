/*
 * Shows one statistics row comparing two kingdoms' points for a single competition rule. The
 * constructor stores the rule and both point values. CreateControls turns them into a title, two
 * formatted point strings and a share for the first bar, with the second bar set to 1.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System;

public class KingdomsCompetitionStatisticsItem : DynamicControl
{
	/// <summary>
	/// These three fields are set once in the constructor and read only in CreateControls.
	/// </summary>
	private readonly CompetitionRuleType _rule;

	private readonly double _kingdomPoints1;

	private readonly double _kingdomPoints2;

	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateKingdomPoints1Property = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateKingdomPoints2Property = new EZData.Property<string>();

	private readonly EZData.Property<float> _privateScrollValueFirstProperty = new EZData.Property<float>();

	private readonly EZData.Property<float> _privateScrollValueSecondProperty = new EZData.Property<float>();

	public EZData.Property<string> TitleProperty
	{
		get
		{
			return this._privateTitleProperty;
		}
	}

	public string Title
	{
		get
		{
			return this.TitleProperty.GetValue();
		}
		set
		{
			this.TitleProperty.SetValue(value);
		}
	}

	public EZData.Property<string> KingdomPoints1Property
	{
		get
		{
			return this._privateKingdomPoints1Property;
		}
	}

	public string KingdomPoints1
	{
		get
		{
			return this.KingdomPoints1Property.GetValue();
		}
		set
		{
			this.KingdomPoints1Property.SetValue(value);
		}
	}

	public EZData.Property<string> KingdomPoints2Property
	{
		get
		{
			return this._privateKingdomPoints2Property;
		}
	}

	public string KingdomPoints2
	{
		get
		{
			return this.KingdomPoints2Property.GetValue();
		}
		set
		{
			this.KingdomPoints2Property.SetValue(value);
		}
	}

	public EZData.Property<float> ScrollValueFirstProperty
	{
		get
		{
			return this._privateScrollValueFirstProperty;
		}
	}

	public float ScrollValueFirst
	{
		get
		{
			return this.ScrollValueFirstProperty.GetValue();
		}
		set
		{
			this.ScrollValueFirstProperty.SetValue(value);
		}
	}

	public EZData.Property<float> ScrollValueSecondProperty
	{
		get
		{
			return this._privateScrollValueSecondProperty;
		}
	}

	public float ScrollValueSecond
	{
		get
		{
			return this.ScrollValueSecondProperty.GetValue();
		}
		set
		{
			this.ScrollValueSecondProperty.SetValue(value);
		}
	}

	public KingdomsCompetitionStatisticsItem(CompetitionRuleType rule, double kingdomPoints1, double kingdomPoints2) : base("Competitions/Kingdom/KingdomsCompetitionStatisticsItem")
	{
		this._rule = rule;
		this._kingdomPoints1 = kingdomPoints1;
		this._kingdomPoints2 = kingdomPoints2;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The rule's integer value indexes TasksForCompetition. When that value is at or past the
		// end of the list, the enum name is shown instead; with 4 task texts, a rule with value 4
		// shows its name.
		if (Language.DailyCompetitions_Dialog.TasksForCompetition.Count <= (int)this._rule)
		{
			this.Title = this._rule.ToString();
		}
		else
		{
			this.Title = (string)Language.DailyCompetitions_Dialog.TasksForCompetition[(int)this._rule];
		}
		// Both values are rounded to whole numbers before formatting with "," as the separator.
		this.KingdomPoints1 = Helper.FormatNumberWithSeparator(System.Math.Round(this._kingdomPoints1), ",", false);
		this.KingdomPoints2 = Helper.FormatNumberWithSeparator(System.Math.Round(this._kingdomPoints2), ",", false);
		// The share is not rounded here: 1 and 2 give 0.333..., and 300 and 100 give 0.75. A total
		// of zero or less gives 0.5 instead of dividing.
		double num = this._kingdomPoints1 + this._kingdomPoints2;
		this.ScrollValueFirst = ((num > 0.0) ? ((float)(this._kingdomPoints1 / num)) : 0.5f);
		this.ScrollValueSecond = 1f;
	}
}
