/*
 * Shows league info for the competition the user has open, fetching it from the server first when
 * none is open. CreateControls initializes at once when a competition is open. Otherwise, given a
 * "timerId" in Data that the user's competitions contain, it subscribes to
 * CompetitionsManager.Opened and requests the open info; the handler unsubscribes, initializes and
 * updates. A timer id the user does not have opens the events list panel instead.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionRatingsAndAwardsTab : DynamicControl
{
	public CompetitionRatingsAndAwardsTab(string prefabName = "EmptyControlWithBackground") : base(prefabName)
	{
	}

	public override void Clean()
	{
		base.Clean();
		// Removes a pending Opened subscription if the tab is cleaned before the reply arrives.
		CoreBase.Game.CompetitionsManager.Opened -= new ParameterHandler<CompetitionData>(this.EventOpenHandler);
	}

	protected virtual void TopBorder()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		base.IsFlexibleHeight = (base.IsFlexibleWidth = true);
		if (CoreBase.Game.User.CompetitionOpened == null)
		{
			int tid = this.Data.Get<int>("timerId");
			if (!CoreBase.Game.User.Competitions.ContainsKey(tid))
			{
				PanelManager.OpenEventsListPanel();
				return;
			}
			CoreBase.Game.CompetitionsManager.Opened += new ParameterHandler<CompetitionData>(this.EventOpenHandler);
			CoreBase.Server.Competitions.GetOpenInfo(tid);
		}
		else
		{
			this.Initialize();
		}
		this.Update();
	}

	private void Initialize()
	{
		CompetitionData comp = CoreBase.Game.User.CompetitionOpened;
		CompetitionData userComp;
		if (!CoreBase.Game.User.Competitions.TryGetValue(comp.TimerId, out userComp))
		{
			return;
		}
		CompetitionLeagueType leagueType = CompetitionLeagueType.First;
		// The league stays First for an Alliances competition when the user has no alliance; every
		// other case uses the opened competition's league.
		if (userComp.CompetitionsType != CompetitionsType.Alliances || (userComp.CompetitionsType == CompetitionsType.Alliances && CoreBase.Game.User.Alliance != null))
		{
			leagueType = comp.LeagueType;
		}
		this.TopBorder();
		base.AddChild<CompetitionLeagueInfoContent>(IoCSetup.Resolve<CompetitionLeagueInfoContent>(new object[] { leagueType }), -1);
	}

	private void EventOpenHandler(CompetitionData competitionData)
	{
		CoreBase.Game.CompetitionsManager.Opened -= new ParameterHandler<CompetitionData>(this.EventOpenHandler);
		this.Initialize();
		this.Update();
	}
}
