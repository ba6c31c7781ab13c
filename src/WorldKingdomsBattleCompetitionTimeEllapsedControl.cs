/*
 * Shows the kingdoms-battle competition's status text and a countdown of its remaining time.
 * CreateControls fills the view once, then subscribes to the competitions manager's status event,
 * which re-runs UpdateView each time it fires; Clean removes that subscription. UpdateView
 * re-fetches the competition into the shared _competitionData field. FrameUpdate reformats the
 * remaining time every frame while that field is set and the user's competitions contain its
 * TimerId.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldKingdomsBattleCompetitionTimeEllapsedControl : DynamicControl
{
	public WorldKingdomsBattleCompetitionTimeEllapsedControl() : base("World/KingdomsBattle/WorldKingdomsBattleCompetitionTimeEllapsedControl")
	{
	}
	
	public EZData.Property<string> TextProperty
	{
		get
		{
			return this._privateTextProperty;
		}
	}
	
	public string Text
	{
		get
		{
			return this.TextProperty.GetValue();
		}
		set
		{
			this.TextProperty.SetValue(value);
		}
	}
	
	public EZData.Property<string> TimeValueProperty
	{
		get
		{
			return this._privateTimeValueProperty;
		}
	}
	
	public string TimeValue
	{
		get
		{
			return this.TimeValueProperty.GetValue();
		}
		set
		{
			this.TimeValueProperty.SetValue(value);
		}
	}
	
	public EZData.Property<bool> TimerEnabledProperty
	{
		get
		{
			return this._privateTimerEnabledProperty;
		}
	}
	
	public bool TimerEnabled
	{
		get
		{
			return this.TimerEnabledProperty.GetValue();
		}
		set
		{
			this.TimerEnabledProperty.SetValue(value);
		}
	}
	
	public EZData.Property<string> CaptionProperty
	{
		get
		{
			return this._privateCaptionProperty;
		}
	}
	
	public string Caption
	{
		get
		{
			return this.CaptionProperty.GetValue();
		}
		set
		{
			this.CaptionProperty.SetValue(value);
		}
	}
	
	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.CompetitionsManager.UpdateStatus -= new ParameterHandler<CompetitionData>(this.EventUpdateStatusHandler);
	}
	
	protected override void CreateControls()
	{
		base.CreateControls();
		this.UpdateView();
		CoreBase.Game.CompetitionsManager.UpdateStatus += new ParameterHandler<CompetitionData>(this.EventUpdateStatusHandler);
	}
	
	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		// Skips the refresh when no competition was found or the user's competition map lacks the
		// timer key, so the last TimeValue stays on screen.
		if (this._competitionData == null || CoreBase.Game.User == null || CoreBase.Game.User.Competitions == null || !CoreBase.Game.User.Competitions.ContainsKey(this._competitionData.TimerId))
		{
			return;
		}
		this.TimeValue = Helper.SecondsToString(this._competitionData.RemainingTime, " ");
	}
	
	protected virtual void UpdateView()
	{
		// TryGetValue sets the field to null when the id is absent, so a later miss also stops the
		// per-frame refresh.
		CoreBase.Game.User.Competitions.TryGetValue(CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId, out this._competitionData);
		if (this._competitionData == null)
		{
			return;
		}
		// The timer shows only for Started and Invited, and any other status hides it.
		this.TimerEnabled = (this._competitionData.CompetitionStatus == CompetitionStatus.Started || this._competitionData.CompetitionStatus == CompetitionStatus.Invited);
		// A finished competition hides the whole control and leaves Text at its previous value.
		if (this._competitionData.CompetitionStatus == CompetitionStatus.Finished)
		{
			this.Caption = Language.DailyCompetitions_Dialog.CompetitionCompleted;
			this.Visible = false;
		}
		else if (this._competitionData.CompetitionStatus == CompetitionStatus.Started)
		{
			this.Text = Language.KingdomsWar.KingdomsCompetitionEndsIn;
		}
		else if (this._competitionData.CompetitionStatus == CompetitionStatus.Invited)
		{
			this.Text = Language.DailyCompetitions_Dialog.CompetitionWillStartIn;
		}
		if (CoreBase.Game.User != null && CoreBase.Game.User.Competitions != null && CoreBase.Game.User.Competitions.ContainsKey(this._competitionData.TimerId))
		{
			this.TimeValue = Helper.SecondsToString(this._competitionData.RemainingTime, " ");
		}
		// Refreshes the parent panel and then this control after the bound values have changed.
		this.ParentPanel.Update();
		this.Update();
	}
	
	private void EventUpdateStatusHandler(CompetitionData v)
	{
		this.UpdateView();
	}
	
	/// <summary>
	/// Protected so that derived controls overriding UpdateView can fill and read the same
	/// competition.
	/// </summary>
	protected CompetitionData _competitionData;
	
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
	
	private readonly EZData.Property<string> _privateTimeValueProperty = new EZData.Property<string>();
	
	private readonly EZData.Property<bool> _privateTimerEnabledProperty = new EZData.Property<bool>();
	
	private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();
}
