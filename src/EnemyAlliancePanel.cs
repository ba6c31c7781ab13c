/*
 * Shows another alliance in four tabs: info, statistics, members and wall, in that order. When the
 * panel data holds the alliance under "alliance", the tabs are built at once. Otherwise the panel
 * reads "allianceId", requests the info and builds the tabs in the one-shot AllianceInfo handler.
 * The selected tab index is kept under "tabIndex" in the panel data and restored when the tabs are
 * built.
 */
using System;
using Data;

public class EnemyAlliancePanel : CaptionPanel
{
	#region Private Fields

	private int _allianceId;
	private TabControl _tabs;
	#endregion

	#region Constructors

	public EnemyAlliancePanel()
	{

	}

	#endregion

	#region Methods
	public override void Clean()
	{
		base.Clean();

		// Covers the case where the panel closes before the requested info arrives.
		CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DontCleanPanel = true;
		var allianceData = Data.Get<AllianceData>("alliance");

		if (allianceData != null)
		{
			_allianceId = allianceData.Id;
			EnemyAllianceInfoHandler(allianceData);
		}
		else
		{
			CoreBase.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
			_allianceId = Data.Get<Int32>("allianceId");
			CoreBase.Game.AllianceManager.GetAllianceInfo(_allianceId);
		}
	}

	private void AddInfoTab(AllianceData allianceData)
	{
		var tabContent = IoCSetup.Resolve<EnemyAllianceTabControl>(allianceData);
		var button = _tabs.AddTab(tabContent, TabButtonIcons.MyAlliances);
		button.Text = Language.AnotherAlliance_Information_Dialog.Tab_Info;
	}

	private void AddMembersTab(AllianceData allianceData)
	{
		var tabContent = IoCSetup.Resolve<EnemyAllianceMembersTabControl>(allianceData);

		var button = _tabs.AddTab(tabContent, TabButtonIcons.StructureAlliances);
		button.Text = Language.AnotherAlliance_Information_Dialog.Tab_ClanMembers;
	}

	private void AddStatisticsTab(AllianceData allianceData)
	{
		var tabContent = IoCSetup.Resolve<AllianceStatisticsPanelContent>(allianceData.Id, true);
		var button = _tabs.AddTab(tabContent, TabButtonIcons.AllianceStatistics);
		button.Text = Language.AnotherAlliance_Information_Dialog.Tab_Statistics;
	}

	private void AddWallTab(AllianceData allianceData)
	{
		var tabContent = IoCSetup.Resolve<EnemyAllianceWallTabControl>(allianceData);
		var button = _tabs.AddTab(tabContent, TabButtonIcons.AllianceWall);
		button.Text = Language.AnotherAlliance_Information_Dialog.Tab_ClanWall;
	}

	#endregion

	#region Handlers

	private void EnemyAllianceInfoHandler(AllianceData allianceData)
	{
		// Unsubscribed first, so later info replies do not add a second set of tabs.
		CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
		_tabs = new TabControl("TabButton", "TabControl", null);

		AddChild<TabControl>(_tabs);
		_tabs.Changed += TabChangedHandler;

		Caption = allianceData.Name;

		AddInfoTab(allianceData);
		AddStatisticsTab(allianceData);
		AddMembersTab(allianceData);
		AddWallTab(allianceData);

		// The indexes follow the order above: 0 info, 1 statistics, 2 members, 3 wall.
		var tabIndex = Data.Get<int>("tabIndex");
		_tabs.SetSelectedIndex(tabIndex, true);
	}

	private void TabChangedHandler()
	{
		Data.Set("tabIndex", _tabs.SelectedIndex);
	}

	#endregion
}
