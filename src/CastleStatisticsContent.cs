/*
 * Hosts the castle statistics panel: a content area for the statistic tabs, a tab bar to switch
 * between them, and a detail view that can replace the tabs. The selected tab index and the user
 * statistics live in Data under the two key constants, so they survive Reset. Statistics come from
 * Data when cached; otherwise they are requested from EnemyManager and stored on arrival. In both
 * cases FillPanel fills every tab through the shared Helper. OpenDatails swaps the tabs for a
 * detail view, and Back removes the view and restores the stored tab.
 */
using System.Collections.Generic;
using Data;
using EZData;
using UnityEngine;

public abstract class CastleStatisticsContent : BuildingContentControl {
	public const string TAB_INDEX_KEY = "statisticTabIndex";
	public const string USER_STATISTIC_KEY = "userStatistic";

	protected DynamicControl Content;

	protected readonly TabControl ParentTabControl;

	protected StatisticTabsContainer TabsContainer;
	protected StatisticDetails<UserCityStatisticHelper> DetailStatistics;
	protected UserCityStatisticHelper Helper;

	protected abstract void TopSpacing();
	/// <summary>
	/// AddTab appends to this list and to the tab buttons together, so position i here belongs to
	/// button i.
	/// </summary>
	protected List<TownStatisticTab<UserCityStatisticHelper>> Tabs = new List<TownStatisticTab<UserCityStatisticHelper>>(4);

	protected CastleStatisticsContent(TabControl parentTabControl, string prefabName = null)
		: base(prefabName) {
		this.ParentTabControl = parentTabControl;
	}

	public override void Clean() {
		base.Clean();
		// Removes the handler in case the panel is cleaned before the statistics response arrives.
		CoreBase.Game.EnemyManager.StatisticReceived -= this.EnemyManager_StatisticReceived;
	}

	public override bool Back() {
		this.PanelCaption = string.Format("{0}: {1}", Language.BuildingInfo.Building, DataHelper.GetBuildingName((int)DictionaryInfo.BuildingType.Castle, 0));

		// Returns false when no detail view is open, and true after closing one; the caption is
		// reset in both cases.
		if (this.DetailStatistics == null) {
			return false;
		}

		this.RemoveDetailStatistics();

		return true;
	}

	protected override void CreateControls() {
		base.CreateControls();

		Helper = IoCSetup.Resolve<UserCityStatisticHelper>(Data);

		// Content must exist before any tab is selected, since SetSelectedTab adds tabs into it.
		Content = this.AddChild(new DynamicControl("EmptyControlWithBackground"));
		Content.IsFlexibleHeight = Content.IsFlexibleWidth = true;
		TopSpacing();

		this.AddChild(this.TabsContainer = IoCSetup.Resolve<StatisticTabsContainer>());
		this.AddTabs();

		this.TabsContainer.SelectedTabChanged += this.OnSelectedTabChanged;

		var stats = this.Data.Get<UserStatistic>(USER_STATISTIC_KEY);

		if (stats == null) {
			// Subscribes before requesting so that the response cannot be missed; the handler
			// detaches itself when it fires.
			CoreBase.Game.EnemyManager.StatisticReceived += this.EnemyManager_StatisticReceived;
			CoreBase.Game.EnemyManager.RequestMyStatistics();
		} else {
			this.FillPanel();
		}

		this.SetSelectedTab(this.Data.Get<int>(TAB_INDEX_KEY));
	}

	protected virtual void AddTabs() {
		this.AddTab(IoCSetup.Resolve<EconomyStatisticTab>(this), TabButtonIcons.StatisticEconomy, Language.Stronghold_Dialog.Economic);
		this.AddTab(IoCSetup.Resolve<MiliratyStatisticTab>(this), TabButtonIcons.StatisticMilitary, Language.Stronghold_Dialog.Military);
		this.AddTab(IoCSetup.Resolve<HeroStatisticTab>(), TabButtonIcons.StatisticHero, Language.Stronghold_Dialog.Hero);
		this.AddTab(IoCSetup.Resolve<PowerStatisticTab>(), TabButtonIcons.StatisticPower, Language.Stronghold_Dialog.Power);
	}

	protected override void Reset() {
		base.Reset();

		this.SetSelectedTab(this.Data.Get<int>(TAB_INDEX_KEY));
	}

	protected virtual void AddTab(TownStatisticTab<UserCityStatisticHelper> tab, string icon, string text) {
		TabsContainer.GroupTabs.AddTab(null, icon).Text = text;
		Tabs.Add(tab);
	}

	protected virtual void OnSelectedTabChanged(int index) {
		this.SetSelectedTab(index);
	}

	/// <summary>
	/// Stores the index first so that Reset and RemoveDetailStatistics can restore it. A tab joins
	/// Content only on its first selection, and every other tab is hidden. An index outside Tabs
	/// makes the list indexer throw.
	/// </summary>
	void SetSelectedTab(int index) {
		this.Data.Set(TAB_INDEX_KEY, index);
		TabsContainer.GroupTabs.SelectedTab = index;

		if (!Tabs[index].IsCreated) {
			Content.AddChild(Tabs[index]);
		}

		for (var i = 0; i < Tabs.Count; i++) {
			Tabs[i].Visible = i == index;
		}
	}

	/// <summary>
	/// Cleans any previous detail view, hides all tabs, this tab bar and the parent's tabs, sets
	/// the caption from the detail, and fills the detail last, after it is in Content.
	/// </summary>
	public void OpenDatails(StatisticDetails<UserCityStatisticHelper> detailStatistics) {
		if (this.DetailStatistics != null) {
			this.DetailStatistics.Clean();
			this.DetailStatistics = null;
		}
		this.DetailStatistics = detailStatistics;
		Content.AddChild(this.DetailStatistics);

		for (int i = 0; i < Tabs.Count; i++) {
			Tabs[i].Visible = false;
		}

		// The assignment yields false, so the tab bar and the parent tabs are hidden together.
		this.SetTabsVisibility(this.TabsContainer.Visible = false);

		this.PanelCaption = string.Format(Language.Stronghold_Statistics_AnyResourse_Screen.Win_Name, this.DetailStatistics.GetCaption());

		this.DetailStatistics.FillStatistics(this.Helper);
	}

	private void SetTabsVisibility(bool value) {
		if (this.ParentTabControl != null) {
			this.ParentTabControl.SetTabsVisibility(value);
		}
	}

	void EnemyManager_StatisticReceived(Data.UserStatistic stats) {
		CoreBase.Game.EnemyManager.StatisticReceived -= this.EnemyManager_StatisticReceived;
		// Caches the statistics before filling, because FillPanel passes only Helper, which was
		// resolved with this same Data.
		this.Data.Set(CastleStatisticsContent.USER_STATISTIC_KEY, stats);
		if (Content == null) return;
		this.FillPanel();
	}

	protected void FillPanel() {
		for (var i = 0; i < Tabs.Count; i++) {
			Tabs[i].FillTab(this.Helper);
		}
		this.Update();
	}

	private void RemoveDetailStatistics() {
		if (this.DetailStatistics != null) {
			Content.RemoveChild(this.DetailStatistics);
			this.DetailStatistics.Clean();
			this.DetailStatistics = null;
		}

		// Reselecting the stored tab makes it visible again and hides the others.
		this.SetSelectedTab(this.Data.Get<int>(TAB_INDEX_KEY));
		this.SetTabsVisibility(this.TabsContainer.Visible = true);
	}
}
