/// <summary>
/// Tab containing <see cref="KingdomCompetitionContent"/>
/// </summary>
public class KingdomCompetitionKingdomsRatingTab : DynamicControl
{
	public KingdomCompetitionKingdomsRatingTab() : base("EmptyControlWithBackground")
	{
	}

	#region DynamicControl implementation

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.CompetitionsManager.Opened -= EventOpenHandler;
	}

	#endregion

	#region Overrides of DynamicControl

	protected override void CreateControls()
	{
		base.CreateControls();

		// Calculate flexible dimensions.
		IsFlexibleHeight = IsFlexibleWidth = true;

		// With no opened competition, the timer id comes from the control's data. An unknown id
		// opens the events list and returns without Update; otherwise the content is added only
		// once the Opened event arrives.
		if (CoreBase.Game.User.CompetitionOpened == null)
		{
			int timerId = Data.Get<int>("timerId");

			if (!CoreBase.Game.User.Competitions.ContainsKey(timerId))
			{
				PanelManager.OpenEventsListPanel();
				return;
			}

			// Subscribes before GetOpenInfo so the Opened event cannot be missed.
			CoreBase.Game.CompetitionsManager.Opened += EventOpenHandler;
			CoreBase.Server.Competitions.GetOpenInfo(timerId);
		}
		else
			Initialize();

		Update();
	}

	private void Initialize()
	{
		var competition = CoreBase.Game.User.CompetitionOpened;
		if (competition == null)
		{
			return;
		}

		CompetitionData presentation;
		if (!CoreBase.Game.User.Competitions.TryGetValue(competition.TimerId, out presentation))
		{
			return;
		}

		AddChild(IoCSetup.Resolve<KingdomCompetitionContent>());
	}

	private void EventOpenHandler(CompetitionData competitionData)
	{
		// Unsubscribes first so only one Opened event is handled; Clean also removes it if the tab
		// closes before the event arrives.
		CoreBase.Game.CompetitionsManager.Opened -= EventOpenHandler;

		Initialize();
		Update();
	}

	#endregion
}
