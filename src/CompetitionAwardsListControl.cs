/*
 * One row of the awards list for a single competition checkpoint: its point threshold as a title,
 * whether it has been reached, and its id as text. The row fills itself only when a competition is
 * opened, and only then subscribes to points updates, which Clean removes again.
 */
using UnityEngine;

public class CompetitionAwardsListControl : DynamicControl
{
	private readonly CompetitionCheckPoint _checkPoint;

	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateAchievedProperty = new EZData.Property<bool>();

	private readonly EZData.Property<string> _privateIdValueProperty = new EZData.Property<string>();

	public CompetitionAwardsListControl(CompetitionCheckPoint checkPoint)
		: base("Competitions/CompetitionAwardsListControl")
	{
		_checkPoint = checkPoint;
	}

	public EZData.Property<string> TitleProperty
	{
		get
		{
			return _privateTitleProperty;
		}
	}

	public string Title
	{
		get
		{
			return TitleProperty.GetValue();
		}
		set
		{
			TitleProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> AchievedProperty
	{
		get
		{
			return _privateAchievedProperty;
		}
	}

	public bool Achieved
	{
		get
		{
			return AchievedProperty.GetValue();
		}
		set
		{
			AchievedProperty.SetValue(value);
		}
	}

	public EZData.Property<string> IdValueProperty
	{
		get
		{
			return _privateIdValueProperty;
		}
	}

	public string IdValue
	{
		get
		{
			return IdValueProperty.GetValue();
		}
		set
		{
			IdValueProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Child controls of this row are placed under the prefab's "childs" transform.
	/// </summary>
	public override Transform ContentTransform
	{
		get
		{
			return Instance.transform.Find("childs");
		}
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.CompetitionsManager.UpdatePoints -= EventUpdatePointsHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		CompetitionData competitionOpened = CoreBase.Game.User.CompetitionOpened;
		if (competitionOpened != null)
		{
			Title = Helper.FormatNumberWithSeparator((double)_checkPoint.Value) + " " + Language.DailyCompetitions_Dialog.NPoints;
			// Reached when the threshold is at most the opened competition's Points; e.g. a
			// threshold of 1000 with exactly 1000 points counts as achieved.
			Achieved = _checkPoint.Value <= competitionOpened.Points;
			IdValue = _checkPoint.PointId.ToString();
			CoreBase.Game.CompetitionsManager.UpdatePoints += EventUpdatePointsHandler;
		}
	}

	/// <summary>
	/// On updates the check compares with PointsValue rather than Points, and uses the current
	/// opened competition instead of the event argument.
	/// </summary>
	private void EventUpdatePointsHandler(CompetitionData competition)
	{
		CompetitionData competitionOpened = CoreBase.Game.User.CompetitionOpened;
		if (competitionOpened != null)
		{
			Achieved = _checkPoint.Value <= competitionOpened.PointsValue;
		}
	}
}
