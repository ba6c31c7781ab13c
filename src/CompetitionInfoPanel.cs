/*
 * Panel for one competition, chosen by the "timerId" in its panel data, that builds tabs for info,
 * kingdom rating, clan or personal rating and clan members' points. Which tabs appear depends on
 * whether it is a kingdom competition, the user's clan and kingdom membership. The clansmen tab is
 * added or removed as the user's clan changes. The selected tab index is written back to the panel
 * data, and the panel goes back when its competition is deleted.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionInfoPanel : CaptionPanel
{
	private CompetitionData _competitionData;

	private TabControl _tabs;

	/// <summary>
	/// Also clears the user's opened competition and rating, so controls that read
	/// CompetitionOpened see null after the panel is cleaned.
	/// </summary>
	public override void Clean()
	{
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
		CoreBase.Game.CompetitionsManager.Deleted -= CompetitionDeletedHandler;
		base.Clean();
		CoreBase.Game.User.CompetitionOpened = null;
		CoreBase.Game.User.CompetitionRating = null;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DontCleanPanel = true;
		int timerId = Data.Get<int>("timerId");
		_competitionData = CoreBase.Game.User.Competitions[timerId];
		if (_competitionData == null)
		{
			return;
		}
		base.PanelCaption = _competitionData.GetCaption();
		_tabs = AddChild<TabControl>(new TabControl("TabButton", "TabControl"));
		_tabs.Changed += TabChangedHandler;
		// Tab order is fixed: Info at 0, Kingdoms at 1 for kingdom competitions, then rating, then
		// clansmen. A kingdom member in a clan gets four tabs, which the alliance handler and the
		// details button rely on.
		TabButton tab = _tabs.AddTab(IoCSetup.Resolve<CompetitionInfoTab>(), TabButtonIcons.Info);
		tab.Text = Language.DailyCompetitions_Dialog.Tab_Info;
		if (_competitionData.IsKingdom)
		{
			TabButton tab2 = _tabs.AddTab(new KingdomCompetitionKingdomsRatingTab(), TabButtonIcons.Kingdoms);
			tab2.Text = Language.DailyCompetitions_Dialog.Tab_Kingdoms;
		}
		if (_competitionData.IsKingdom)
		{
			if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember)
			{
				TabButton tab3 = _tabs.AddTab(IoCSetup.Resolve<CompetitionRatingsAndAwardsTab>(), TabButtonIcons.Rating);
				tab3.Text = Language.DailyCompetitions_Dialog.Tab_Clan;
			}
		}
		else
		{
			TabButton tab4 = _tabs.AddTab(IoCSetup.Resolve<CompetitionRatingsAndAwardsTab>(), (_competitionData.CompetitionsType == CompetitionsType.Alliance) ? TabButtonIcons.ClanRating : TabButtonIcons.Rating);
			tab4.Text = Language.DailyCompetitions_Dialog.Tab_Rating;
		}
		// The clansmen tab needs a kingdom competition, a clan and kingdom membership.
		if (_competitionData.IsKingdom && CoreBase.Game.User.Alliance != null && CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember)
		{
			AddClanMembersPointsTab();
		}
		// Restores the tab stored by TabChangedHandler or passed in by the opener.
		int value = Data.Get<int>("tabIndex");
		_tabs.SetSelectedIndex(value, true);
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
		CoreBase.Game.CompetitionsManager.Deleted += CompetitionDeletedHandler;
	}

	protected virtual void TopBorder()
	{
	}

	private void AddClanMembersPointsTab()
	{
		KingdomCompetitionMembersPointsTab membersPointsTab = IoCSetup.Resolve<KingdomCompetitionMembersPointsTab>();
		TabButton tab = _tabs.AddTab(membersPointsTab, TabButtonIcons.ClanMembersPoints);
		tab.Text = Language.DailyCompetitions_Dialog.Tab_Clansmen;
	}

	/// <summary>
	/// Compares against the stored timerId and goes back only when this panel's own competition was
	/// deleted.
	/// </summary>
	private void CompetitionDeletedHandler(int competitionId)
	{
		int num = Data.Get<int>("timerId");
		if (num != competitionId)
		{
			return;
		}
		PanelManager.Back();
	}

	private void TabChangedHandler()
	{
		Data.Set("tabIndex", _tabs.SelectedIndex);
	}

	private void AllianceChangedHandler(UpdateTypes type)
	{
		if (!_competitionData.IsKingdom)
		{
			return;
		}
		// Four tabs means the clansmen tab is present; leaving the clan removes index 3.
		if (type == UpdateTypes.Remove && CoreBase.Game.User.Alliance == null && _tabs.TabsCount == 4)
		{
			_tabs.RemoveTab(3);
		}
		else if (type == UpdateTypes.Add || type == UpdateTypes.Update)
		{
			// Three tabs means the clan rating tab is present, which happens only for kingdom
			// members, so adding clansmen makes four.
			if (CoreBase.Game.User.Alliance != null && _tabs.TabsCount == 3)
			{
				AddClanMembersPointsTab();
			}
		}
		Update();
	}
}
