/*
 * Shows the progress of the user's currently opened competition as a three-stage points bar with
 * checkpoint labels, league info and a details button, all pushed to the prefab through EZData
 * properties. CreateControls takes the opened competition from the user and looks the same entry
 * up by TimerId. It then fills points, league and either solo or alliance texts, and subscribes to
 * competition-manager events. Points and status events later rerun UpdatePoints and UpdateView,
 * and alliance join and leave events rerun UpdateAllianceView. Clean removes every subscription,
 * and subclasses can reshape the bar by overriding its size and offset properties and the text
 * initialisers.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionAchievementsBlock : DynamicControl
{
	/// <summary>
	/// Set from the user's opened competition in CreateControls and re-read on points and opened
	/// events. The methods here check it for null before use, except UpdatePoints, which is only
	/// called after such a check.
	/// </summary>
	protected CompetitionData _competitionData;

	/// <summary>
	/// Each private property backs a public pair below: the Property object for binding and a plain
	/// value wrapper that reads and writes through it.
	/// </summary>
	private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateLeagueTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateLeagueTitleProperty = new EZData.Property<string>();

	/// <summary>
	/// Numeric league index taken from the competition's LeagueType enum, the same index used to
	/// pick league names in UpdateView.
	/// </summary>
	private readonly EZData.Property<int> _privateLeagueTypeProperty = new EZData.Property<int>();

	private readonly EZData.Property<string> _privateScoresTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateScoresValueProperty = new EZData.Property<string>();

	/// <summary>
	/// Fill fraction of each bar third. UpdatePoints sets a segment to 1 once points pass its
	/// checkpoint and to a partial fraction for the segment that holds the current points.
	/// </summary>
	private readonly EZData.Property<float> _privateScrollValue1Property = new EZData.Property<float>();

	private readonly EZData.Property<float> _privateScrollValue2Property = new EZData.Property<float>();

	private readonly EZData.Property<float> _privateScrollValue3Property = new EZData.Property<float>();

	/// <summary>
	/// X positions of the three checkpoint markers, computed from PointsBarMaxSize and
	/// CheckPointOffset in UpdatePoints.
	/// </summary>
	private readonly EZData.Property<Vector3> _privateCheckPoint1PositionProperty = new EZData.Property<Vector3>();

	private readonly EZData.Property<Vector3> _privateCheckPoint2PositionProperty = new EZData.Property<Vector3>();

	private readonly EZData.Property<Vector3> _privateCheckPoint3PositionProperty = new EZData.Property<Vector3>();

	private readonly EZData.Property<string> _privateCheckPoint1TextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateCheckPoint2TextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateCheckPoint3TextProperty = new EZData.Property<string>();

	/// <summary>
	/// X position of the marker that shows the current points along the bar, placed inside
	/// whichever segment holds them.
	/// </summary>
	private readonly EZData.Property<Vector3> _privateCurrentPositionProperty = new EZData.Property<Vector3>();

	/// <summary>
	/// True only when the user is in an alliance and the competition is a kingdom one or is Active
	/// or Closed; kingdom competitions further need KingdomCompetitionIsMember.
	/// </summary>
	private readonly EZData.Property<bool> _privateDetailsEnableProperty = new EZData.Property<bool>();

	private readonly EZData.Property<string> _privateDetailsButtonTextProperty = new EZData.Property<string>();

	/// <summary>
	/// Set to true by InitAllianceTexts; nothing here sets it back to false.
	/// </summary>
	private readonly EZData.Property<bool> _privateAllianceTypeProperty = new EZData.Property<bool>();

	public CompetitionAchievementsBlock()
		: base("Competitions/CompetitionAchievementsBlock")
	{
	}

	public EZData.Property<string> CaptionProperty
	{
		get
		{
			return _privateCaptionProperty;
		}
	}

	public string Caption
	{
		get
		{
			return CaptionProperty.GetValue();
		}
		set
		{
			CaptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TextProperty
	{
		get
		{
			return _privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return TextProperty.GetValue();
		}
		set
		{
			TextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> LeagueTextProperty
	{
		get
		{
			return _privateLeagueTextProperty;
		}
	}

	public string LeagueText
	{
		get
		{
			return LeagueTextProperty.GetValue();
		}
		set
		{
			LeagueTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> LeagueTitleProperty
	{
		get
		{
			return _privateLeagueTitleProperty;
		}
	}

	public string LeagueTitle
	{
		get
		{
			return LeagueTitleProperty.GetValue();
		}
		set
		{
			LeagueTitleProperty.SetValue(value);
		}
	}

	public EZData.Property<int> LeagueTypeProperty
	{
		get
		{
			return _privateLeagueTypeProperty;
		}
	}

	public int LeagueType
	{
		get
		{
			return LeagueTypeProperty.GetValue();
		}
		set
		{
			LeagueTypeProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ScoresTextProperty
	{
		get
		{
			return _privateScoresTextProperty;
		}
	}

	public string ScoresText
	{
		get
		{
			return ScoresTextProperty.GetValue();
		}
		set
		{
			ScoresTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ScoresValueProperty
	{
		get
		{
			return _privateScoresValueProperty;
		}
	}

	public string ScoresValue
	{
		get
		{
			return ScoresValueProperty.GetValue();
		}
		set
		{
			ScoresValueProperty.SetValue(value);
		}
	}

	public EZData.Property<float> ScrollValue1Property
	{
		get
		{
			return _privateScrollValue1Property;
		}
	}

	public float ScrollValue1
	{
		get
		{
			return ScrollValue1Property.GetValue();
		}
		set
		{
			ScrollValue1Property.SetValue(value);
		}
	}

	public EZData.Property<float> ScrollValue2Property
	{
		get
		{
			return _privateScrollValue2Property;
		}
	}

	public float ScrollValue2
	{
		get
		{
			return ScrollValue2Property.GetValue();
		}
		set
		{
			ScrollValue2Property.SetValue(value);
		}
	}

	public EZData.Property<float> ScrollValue3Property
	{
		get
		{
			return _privateScrollValue3Property;
		}
	}

	public float ScrollValue3
	{
		get
		{
			return ScrollValue3Property.GetValue();
		}
		set
		{
			ScrollValue3Property.SetValue(value);
		}
	}

	public EZData.Property<Vector3> CheckPoint1PositionProperty
	{
		get
		{
			return _privateCheckPoint1PositionProperty;
		}
	}

	public Vector3 CheckPoint1Position
	{
		get
		{
			return CheckPoint1PositionProperty.GetValue();
		}
		set
		{
			CheckPoint1PositionProperty.SetValue(value);
		}
	}

	public EZData.Property<Vector3> CheckPoint2PositionProperty
	{
		get
		{
			return _privateCheckPoint2PositionProperty;
		}
	}

	public Vector3 CheckPoint2Position
	{
		get
		{
			return CheckPoint2PositionProperty.GetValue();
		}
		set
		{
			CheckPoint2PositionProperty.SetValue(value);
		}
	}

	public EZData.Property<Vector3> CheckPoint3PositionProperty
	{
		get
		{
			return _privateCheckPoint3PositionProperty;
		}
	}

	public Vector3 CheckPoint3Position
	{
		get
		{
			return CheckPoint3PositionProperty.GetValue();
		}
		set
		{
			CheckPoint3PositionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CheckPoint1TextProperty
	{
		get
		{
			return _privateCheckPoint1TextProperty;
		}
	}

	public string CheckPoint1Text
	{
		get
		{
			return CheckPoint1TextProperty.GetValue();
		}
		set
		{
			CheckPoint1TextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CheckPoint2TextProperty
	{
		get
		{
			return _privateCheckPoint2TextProperty;
		}
	}

	public string CheckPoint2Text
	{
		get
		{
			return CheckPoint2TextProperty.GetValue();
		}
		set
		{
			CheckPoint2TextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CheckPoint3TextProperty
	{
		get
		{
			return _privateCheckPoint3TextProperty;
		}
	}

	public string CheckPoint3Text
	{
		get
		{
			return CheckPoint3TextProperty.GetValue();
		}
		set
		{
			CheckPoint3TextProperty.SetValue(value);
		}
	}

	public EZData.Property<Vector3> CurrentPositionProperty
	{
		get
		{
			return _privateCurrentPositionProperty;
		}
	}

	public Vector3 CurrentPosition
	{
		get
		{
			return CurrentPositionProperty.GetValue();
		}
		set
		{
			CurrentPositionProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> DetailsEnableProperty
	{
		get
		{
			return _privateDetailsEnableProperty;
		}
	}

	public bool DetailsEnable
	{
		get
		{
			return DetailsEnableProperty.GetValue();
		}
		set
		{
			DetailsEnableProperty.SetValue(value);
		}
	}

	public EZData.Property<string> DetailsButtonTextProperty
	{
		get
		{
			return _privateDetailsButtonTextProperty;
		}
	}

	public string DetailsButtonText
	{
		get
		{
			return DetailsButtonTextProperty.GetValue();
		}
		set
		{
			DetailsButtonTextProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> AllianceTypeProperty
	{
		get
		{
			return _privateAllianceTypeProperty;
		}
	}

	public bool AllianceType
	{
		get
		{
			return AllianceTypeProperty.GetValue();
		}
		set
		{
			AllianceTypeProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Full bar length in the units of the x positions. UpdatePoints splits it into thirds with
	/// integer division, so 708 gives segments of 236.
	/// </summary>
	protected virtual int PointsBarMaxSize
	{
		get
		{
			return 708;
		}
	}

	/// <summary>
	/// Added to the current-point marker x when points are within the first checkpoint; the second
	/// and third segments use their own offsets.
	/// </summary>
	protected virtual int CurrentPositionOffset1
	{
		get
		{
			return -39;
		}
	}

	protected virtual int CurrentPositionOffset2
	{
		get
		{
			return 0;
		}
	}

	protected virtual int CurrentPositionOffset3
	{
		get
		{
			return 0;
		}
	}

	/// <summary>
	/// Added to every checkpoint marker x, e.g. 708 / 3 + (-43) = 193 for the first marker.
	/// </summary>
	protected virtual int CheckPointOffset
	{
		get
		{
			return -43;
		}
	}

	/// <summary>
	/// Needs both an opened competition and an alliance, and re-reads the competition from the
	/// user's list by TimerId before acting. Kingdom competitions switch the parent TabControl to
	/// index 3, which in CompetitionInfoPanel is the clansmen tab when it exists. Other
	/// competitions open the alliance members panel for this TimerId.
	/// </summary>
	public void DetailsButtonClick()
	{
		if (_competitionData == null || CoreBase.Game.User.Alliance == null)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		CompetitionData competitionData = CoreBase.Game.User.Competitions[_competitionData.TimerId];
		if (competitionData == null)
		{
			return;
		}
		if (competitionData.IsKingdom)
		{
			TabControl tabControl = FindParent<TabControl>();
			if (tabControl != null)
			{
				tabControl.SetSelectedIndex(3, true);
			}
		}
		else
		{
			PanelData panelData = new PanelData();
			panelData.Set("timerId", _competitionData.TimerId);
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<CompetitionAllianceMembersPanel>(), panelData);
		}
	}

	/// <summary>
	/// Removes the handlers added in CreateControls and InitAllianceTexts; the alliance handlers
	/// are removed here even when the block was set up for a personal competition.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.CompetitionsManager.UpdatePoints -= EventUpdatePointsHandler;
		CoreBase.Game.CompetitionsManager.Opened -= EventOpenedHandler;
		CoreBase.Game.CompetitionsManager.UpdateStatus -= EventUpdateStatusHandler;
		CoreBase.Server.Alliance.AllianceAdded -= AllianceAddedHandler;
		CoreBase.Server.Alliance.AllianceRemoved -= AllianceRemovedHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Nothing is shown or subscribed when no competition is opened or the opened one is not
		// found in the user's list.
		_competitionData = CoreBase.Game.User.CompetitionOpened;
		if (_competitionData == null)
		{
			return;
		}
		CompetitionData competitionData = CoreBase.Game.User.Competitions[_competitionData.TimerId];
		if (competitionData == null)
		{
			return;
		}
		// The displayed score is the larger of Points and PointsValue, rounded; e.g. Points 1200.6
		// and PointsValue 1100 gives 1201.
		double value = ((!(_competitionData.Points > _competitionData.PointsValue)) ? _competitionData.PointsValue : _competitionData.Points);
		UpdatePoints(Math.Round(value));
		UpdateView();
		// Kingdom and alliance types share the alliance texts and details button, and Personal
		// gets solo texts. Any other type leaves the caption and description unset.
		switch (competitionData.CompetitionsType)
		{
		case CompetitionsType.Alliance:
		case CompetitionsType.KingdomAlliance:
		case CompetitionsType.KingdomsBattle:
			InitAllianceTexts(competitionData);
			break;
		case CompetitionsType.Personal:
			InitSoloTexts();
			break;
		}
		// Subscribed only after a successful setup, so the early returns above leave these manager
		// handlers unattached.
		CoreBase.Game.CompetitionsManager.UpdatePoints += EventUpdatePointsHandler;
		CoreBase.Game.CompetitionsManager.Opened += EventOpenedHandler;
		CoreBase.Game.CompetitionsManager.UpdateStatus += EventUpdateStatusHandler;
	}

	/// <summary>
	/// Sets only caption, description and score label; the details button properties are not
	/// touched here.
	/// </summary>
	protected virtual void InitSoloTexts()
	{
		Caption = Language.DailyCompetitions_Dialog.Achievements;
		Text = Language.DailyCompetitions_Dialog.EarnPointsByCompletingFollowingTasksDependingOnNumberOfCompletedTasksAndAsResultScoredPointsWillChangeSizeOfRewardYouGetAfterCompletionOfCompetition;
		ScoresText = Language.DailyCompetitions_Dialog.Points + ":";
	}

	/// <summary>
	/// Besides the texts, this decides whether the details button is enabled. It also subscribes to
	/// alliance add and remove events so that decision is recomputed when the user joins or leaves
	/// a clan.
	/// </summary>
	protected virtual void InitAllianceTexts(CompetitionData data)
	{
		AllianceType = true;
		Caption = Language.DailyCompetitions_Dialog.ClanAchievements;
		Text = Language.DailyCompetitions_Dialog.EarnPointsByCompletingQuestsSizeOfAwardsWillDependOnTotalPointsEarnedByAllParticipantsOfYourClanInCourseOfTheCompetition;
		ScoresText = Language.DailyCompetitions_Dialog.ClanPoints + ":";
		DetailsEnable = CoreBase.Game.User.Alliance != null && (data.IsKingdom || data.CompetitionStatus == CompetitionStatus.Active || data.CompetitionStatus == CompetitionStatus.Closed);
		if (data.IsKingdom && DetailsEnable)
		{
			DetailsEnable = CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember;
		}
		DetailsButtonText = Language.Common.Information;
		CoreBase.Server.Alliance.AllianceAdded += AllianceAddedHandler;
		CoreBase.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;
	}

	/// <summary>
	/// Formats the score, then lays out the bar from the checkpoints read at keys 1, 2 and 3, which
	/// must ascend for the segment maths to hold. Each segment spans a third of PointsBarMaxSize.
	/// The segment holding the points gets a fill fraction, and the marker is placed proportionally
	/// inside it.
	/// </summary>
	protected virtual void UpdatePoints(double points)
	{
		ScoresValue = Helper.FormatNumberWithSeparator(points);
		if (_competitionData.CheckPoints.Count > 0)
		{
			int value = _competitionData.CheckPoints[1].Value;
			int value2 = _competitionData.CheckPoints[2].Value;
			int value3 = _competitionData.CheckPoints[3].Value;
			CheckPoint1Text = Helper.FormatNumberWithSeparator(value);
			CheckPoint2Text = Helper.FormatNumberWithSeparator(value2);
			CheckPoint3Text = Helper.FormatNumberWithSeparator(value3);
			int pointsBarMaxSize = PointsBarMaxSize;
			// With 708 and -43 the markers land at 193, 429 (1416 / 3 = 472, minus 43) and 665.
			CheckPoint1Position = new Vector3((float)(pointsBarMaxSize / 3 + CheckPointOffset), 0f, 0f);
			CheckPoint2Position = new Vector3((float)(pointsBarMaxSize * 2 / 3 + CheckPointOffset), 0f, 0f);
			CheckPoint3Position = new Vector3((float)(pointsBarMaxSize + CheckPointOffset), 0f, 0f);
			// Clamps to the last checkpoint so fractions never exceed 1 and the marker stops at
			// the bar end.
			if (points > (double)value3)
			{
				points = value3;
			}
			// Caps at float.MaxValue so the float casts below stay finite.
			if (points > 3.4028234663852886E+38)
			{
				points = 3.4028234663852886E+38;
			}
			// First segment example: checkpoint 1000 and 500 points give ScrollValue1 0.5 and x =
			// 236 * 0.5 - 39 = 79.
			if (points <= (double)value)
			{
				ScrollValue1 = (float)points / (float)value;
				CurrentPosition = new Vector3((float)(pointsBarMaxSize / 3) * (float)points / (float)value + (float)CurrentPositionOffset1, 0f, 0f);
			}
			else if (points <= (double)value2)
			{
				ScrollValue1 = 1f;
				// Second segment example: checkpoints 1000 and 3000 with 2000 points give a fill
				// of 1000 / 2000 = 0.5 and x = 193 + 236 * 0.5 + 0 = 311, measured from the first
				// marker.
				ScrollValue2 = (float)(points - (double)value) / (float)(value2 - value);
				CurrentPosition = new Vector3(CheckPoint1Position.x + (float)(pointsBarMaxSize / 3) * ((float)points - (float)value) / (float)(value2 - value) + (float)CurrentPositionOffset2, 0f, 0f);
			}
			else
			{
				ScrollValue1 = 1f;
				ScrollValue2 = 1f;
				// Third segment works the same way, measured from CheckPoint2Position.x and
				// shifted by CurrentPositionOffset3.
				ScrollValue3 = (float)(points - (double)value2) / (float)(value3 - value2);
				CurrentPosition = new Vector3(CheckPoint2Position.x + (float)(pointsBarMaxSize / 3) * ((float)points - (float)value2) / (float)(value3 - value2) + (float)CurrentPositionOffset3, 0f, 0f);
			}
		}
		// Runs after every property is set, also when there are no checkpoints and only the score
		// text changed.
		Update();
	}

	/// <summary>
	/// If the competition has left the user's list, the events list panel is opened instead and
	/// nothing is updated. Otherwise the league label, title and type index are filled from the
	/// opened competition's LeagueType.
	/// </summary>
	private void UpdateView()
	{
		if (_competitionData == null)
		{
			return;
		}
		if (!CoreBase.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
		{
			PanelManager.OpenEventsListPanel();
			return;
		}
		CompetitionData competitionData = CoreBase.Game.User.Competitions[_competitionData.TimerId];
		if (competitionData != null)
		{
			LeagueText = Language.DailyCompetitions_Dialog.YourLeague + ":";
			// The language tables are indexed by the LeagueType enum value cast to int.
			LeagueTitle = (string)Language.DailyCompetitions_Dialog.LeagueName[(int)_competitionData.LeagueType];
			LeagueTitle = (string)Language.DailyCompetitions_Dialog.LeagueNameInfo[(int)_competitionData.LeagueType];
			LeagueType = (int)_competitionData.LeagueType;
		}
	}

	/// <summary>
	/// Same missing-competition handling as UpdateView, but it only recomputes DetailsEnable with
	/// the rule used in InitAllianceTexts. The alliance add and remove handlers call it.
	/// </summary>
	private void UpdateAllianceView()
	{
		if (_competitionData == null)
		{
			return;
		}
		if (!CoreBase.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
		{
			PanelManager.OpenEventsListPanel();
			return;
		}
		CompetitionData competitionData = CoreBase.Game.User.Competitions[_competitionData.TimerId];
		if (competitionData != null)
		{
			DetailsEnable = CoreBase.Game.User.Alliance != null && (competitionData.IsKingdom || competitionData.CompetitionStatus == CompetitionStatus.Active || competitionData.CompetitionStatus == CompetitionStatus.Closed);
			if (competitionData.IsKingdom && DetailsEnable)
			{
				DetailsEnable = CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember;
			}
		}
	}

	/// <summary>
	/// Ignores the event argument and re-reads the opened competition, applying the same larger-of
	/// and rounding rule as CreateControls; does nothing if none is opened.
	/// </summary>
	private void EventUpdatePointsHandler(CompetitionData competitionData)
	{
		_competitionData = CoreBase.Game.User.CompetitionOpened;
		if (_competitionData != null)
		{
			double value = ((!(_competitionData.Points > _competitionData.PointsValue)) ? _competitionData.PointsValue : _competitionData.Points);
			UpdatePoints(Math.Round(value));
		}
	}

	/// <summary>
	/// Status changes only refresh the league fields; DetailsEnable is recomputed only on alliance
	/// events.
	/// </summary>
	private void EventUpdateStatusHandler(CompetitionData competitionData)
	{
		UpdateView();
	}

	/// <summary>
	/// Unsubscribes itself first, so only the first Opened event after CreateControls is handled
	/// here.
	/// </summary>
	private void EventOpenedHandler(CompetitionData competitionData)
	{
		CoreBase.Game.CompetitionsManager.Opened -= EventOpenedHandler;
		_competitionData = CoreBase.Game.User.CompetitionOpened;
		UpdateView();
	}

	/// <summary>
	/// Both alliance handlers ignore any argument and just recompute the details button state.
	/// </summary>
	private void AllianceAddedHandler(Data.AllianceData allianceData)
	{
		UpdateAllianceView();
	}

	private void AllianceRemovedHandler()
	{
		UpdateAllianceView();
	}
}
