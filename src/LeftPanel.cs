/*
 * Backs a data-bound side panel that shows quest progress, task counts, the count of running event
 * competitions, their timers and a kingdom-battle button, all through EZData properties the UI
 * binds to. Init must run first: it seeds the task counts and competition state, subscribes to
 * game, view, panel and city events, and starts a refresh loop that runs once per second. The
 * event handlers feed a few update methods that write the properties. InvokeQuestPopup and
 * InvokeKingdomsBattlePopup raise the popup events only when a user exists. The quest icon is
 * tracked through _iconPath, so a texture that finishes loading late cannot replace a newer icon.
 */
using System;
using UnityEngine;

public class LeftPanel : EZData.Context
{
	private readonly EZData.Property<string> _privateCurrentQuestNameProperty = new EZData.Property<string>();

	private readonly EZData.Property<int> _privateCompletedQuestsCountProperty = new EZData.Property<int>();

	private readonly EZData.Property<int> _privateCompletedTasksCountProperty = new EZData.Property<int>();

	private readonly EZData.Property<int> _privateAvailableTasksCountProperty = new EZData.Property<int>();

	private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

	private readonly EZData.Property<string> _privateTasksRefreshTimeProperty = new EZData.Property<string>();

	/// <summary>
	/// Each click-effect flag is true only between the matching PressStart and PressEnd calls
	/// below; Init resets all four to false.
	/// </summary>
	private readonly EZData.Property<bool> _privateQuestClickEffectEnableProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateTasksClickEffectEnableProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateEventsClickEffectEnableProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateKingdomsButtonEffectEnableProperty = new EZData.Property<bool>();

	private readonly EZData.Property<GameObject> _privateQuestButtonGameObjectProperty = new EZData.Property<GameObject>();

	/// <summary>
	/// Number of competitions of type Events that are currently in progress, recomputed by
	/// UpdateCompetitionData.
	/// </summary>
	private readonly EZData.Property<int> _privateItemCountProperty = new EZData.Property<int>();

	/// <summary>
	/// Init sets this to 94, and UpdateQuestIcon sets it to 94 for most quests and to 106 when the
	/// recommended quest is in the Train category.
	/// </summary>
	private readonly EZData.Property<int> _privateIconHeightProperty = new EZData.Property<int>();

	private readonly EZData.Property<bool> _privateKingdomsBattleEnableProperty = new EZData.Property<bool>();

	private readonly EZData.Property<string> _privateKingdomsBattleLabelProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateKingdomsBattleFinishTimeProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateShowCompetitionTimerProperty = new EZData.Property<bool>();

	private readonly EZData.Property<string> _privateCompetitionTimeProperty = new EZData.Property<string>();

	/// <summary>
	/// True when the user has no recommended quest; while it is true, InvokeQuestPopup raises
	/// nothing.
	/// </summary>
	private readonly EZData.Property<bool> _privateIsAllQuestsFinishedProperty = new EZData.Property<bool>();

	/// <summary>
	/// Bundle path of the icon last requested in UpdateQuestIcon. It is compared with the new path
	/// to skip reloads, and checked in the load callback to drop textures that arrive after the
	/// path changed.
	/// </summary>
	private string _iconPath = string.Empty;

	public EZData.Property<string> CurrentQuestNameProperty => this._privateCurrentQuestNameProperty;

	public string CurrentQuestName
	{
		get
		{
			return this.CurrentQuestNameProperty.GetValue();
		}
		set
		{
			this.CurrentQuestNameProperty.SetValue(value);
		}
	}

	public EZData.Property<int> CompletedQuestsCountProperty => this._privateCompletedQuestsCountProperty;

	public int CompletedQuestsCount
	{
		get
		{
			return this.CompletedQuestsCountProperty.GetValue();
		}
		set
		{
			this.CompletedQuestsCountProperty.SetValue(value);
		}
	}

	public EZData.Property<int> CompletedTasksCountProperty => this._privateCompletedTasksCountProperty;

	public int CompletedTasksCount
	{
		get
		{
			return this.CompletedTasksCountProperty.GetValue();
		}
		set
		{
			this.CompletedTasksCountProperty.SetValue(value);
		}
	}

	public EZData.Property<int> AvailableTasksCountProperty => this._privateAvailableTasksCountProperty;

	public int AvailableTasksCount
	{
		get
		{
			return this.AvailableTasksCountProperty.GetValue();
		}
		set
		{
			this.AvailableTasksCountProperty.SetValue(value);
		}
	}

	public EZData.Property<Texture2D> IconImageProperty => this._privateImageProperty;

	public Texture2D IconImage
	{
		get
		{
			return this.IconImageProperty.GetValue();
		}
		set
		{
			this.IconImageProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TasksRefreshTimeProperty => this._privateTasksRefreshTimeProperty;

	public string TasksRefreshTime
	{
		get
		{
			return this.TasksRefreshTimeProperty.GetValue();
		}
		set
		{
			this.TasksRefreshTimeProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> QuestClickEffectEnableProperty => this._privateQuestClickEffectEnableProperty;

	public bool QuestClickEffectEnable
	{
		get
		{
			return this.QuestClickEffectEnableProperty.GetValue();
		}
		set
		{
			this.QuestClickEffectEnableProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> TasksClickEffectEnableProperty => this._privateTasksClickEffectEnableProperty;

	public bool TasksClickEffectEnable
	{
		get
		{
			return this.TasksClickEffectEnableProperty.GetValue();
		}
		set
		{
			this.TasksClickEffectEnableProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> EventsClickEffectEnableProperty => this._privateEventsClickEffectEnableProperty;

	public bool EventsClickEffectEnable
	{
		get
		{
			return this.EventsClickEffectEnableProperty.GetValue();
		}
		set
		{
			this.EventsClickEffectEnableProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> KingdomsButtonEffectEnableProperty => this._privateKingdomsButtonEffectEnableProperty;

	public bool KingdomsButtonEffectEnable
	{
		get
		{
			return this.KingdomsButtonEffectEnableProperty.GetValue();
		}
		set
		{
			this.KingdomsButtonEffectEnableProperty.SetValue(value);
		}
	}

	public EZData.Property<GameObject> QuestButtonGameObjectProperty => this._privateQuestButtonGameObjectProperty;

	public GameObject QuestButtonGameObject
	{
		get
		{
			return this.QuestButtonGameObjectProperty.GetValue();
		}
		set
		{
			this.QuestButtonGameObjectProperty.SetValue(value);
		}
	}

	public EZData.Property<int> ItemCountProperty => this._privateItemCountProperty;

	public int ItemCount
	{
		get
		{
			return this.ItemCountProperty.GetValue();
		}
		set
		{
			this.ItemCountProperty.SetValue(value);
		}
	}

	public EZData.Property<int> IconHeightProperty => this._privateIconHeightProperty;

	public int IconHeight
	{
		get
		{
			return this.IconHeightProperty.GetValue();
		}
		set
		{
			this.IconHeightProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> KingdomsBattleEnableProperty => this._privateKingdomsBattleEnableProperty;

	public bool KingdomsBattleEnable
	{
		get
		{
			return this.KingdomsBattleEnableProperty.GetValue();
		}
		set
		{
			this.KingdomsBattleEnableProperty.SetValue(value);
		}
	}

	public EZData.Property<string> KingdomsBattleLabelProperty => this._privateKingdomsBattleLabelProperty;

	public string KingdomsBattleLabel
	{
		get
		{
			return this.KingdomsBattleLabelProperty.GetValue();
		}
		set
		{
			this.KingdomsBattleLabelProperty.SetValue(value);
		}
	}

	public EZData.Property<string> KingdomsBattleFinishTimeProperty => this._privateKingdomsBattleFinishTimeProperty;

	public string KingdomsBattleFinishTime
	{
		get
		{
			return this.KingdomsBattleFinishTimeProperty.GetValue();
		}
		set
		{
			this.KingdomsBattleFinishTimeProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> ShowCompetitionTimerProperty => this._privateShowCompetitionTimerProperty;

	public bool ShowCompetitionTimer
	{
		get
		{
			return this.ShowCompetitionTimerProperty.GetValue();
		}
		set
		{
			this.ShowCompetitionTimerProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CompetitionTimeProperty => this._privateCompetitionTimeProperty;

	public string CompetitionTime
	{
		get
		{
			return this.CompetitionTimeProperty.GetValue();
		}
		set
		{
			this.CompetitionTimeProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsAllQuestsFinishedProperty => this._privateIsAllQuestsFinishedProperty;

	public bool IsAllQuestsFinished
	{
		get
		{
			return this.IsAllQuestsFinishedProperty.GetValue();
		}
		set
		{
			this.IsAllQuestsFinishedProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Raised through InvokeQuestPopup, which requires a user and at least one unfinished quest.
	/// </summary>
	public event EventHandler QuestPopuped;

	/// <summary>
	/// Raised through InvokeKingdomsBattlePopup when the view is World or Kingdoms and a user
	/// exists, whether or not the battle button is enabled.
	/// </summary>
	public event EventHandler KingdomsBattlePopuped;

	public void OpenQuestList()
	{
		PanelManager.OpenQuestList();
	}

	public void OpenTasksPanel()
	{
		PanelManager.OpenTasksPanel();
	}

	public void OpenEventsPanel()
	{
		PanelManager.OpenEventsListPanel();
	}

	public void OpenKingdomsBattle()
	{
		PanelManager.OpenEventInfoPanel(CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId, 0);
	}

	protected void InvokeQuestPopup()
	{
		if (CoreBase.Game.User != null && !IsAllQuestsFinished)
		{
			// Copying the delegate to a local before the null check means that removing a handler
			// between the check and the call cannot lead to a null invocation.
			EventHandler quests = this.QuestPopuped;
			if (quests != null)
			{
				quests(this, EventArgs.Empty);
			}
		}
	}

	protected void InvokeKingdomsBattlePopup()
	{
		if (CoreBase.Game.User != null)
		{
			EventHandler kingdomsBattlePopuped = this.KingdomsBattlePopuped;
			if (kingdomsBattlePopuped != null)
			{
				kingdomsBattlePopuped(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// Subscriptions are added with += and the coroutine is started without any check, so each call
	/// to Init adds another set of handlers and another refresh loop.
	/// </summary>
	public void Init()
	{
		CompletedTasksCount = DataHelper.GetCompletedTasksCount();
		AvailableTasksCount = DataHelper.GetAvailableTasksCount();
		// UpdateCompetition also recomputes ItemCount through UpdateCompetitionData.
		UpdateCompetition();
		UpdateKingdomsBattleButton();
		// UserManagerOnUserChanged removes itself after its first run, so this line drives only
		// one initial UpdateQuestIcon; later icon updates come from quest change events.
		CoreBase.Game.UserManager.UserChanged += UserManagerOnUserChanged;
		CoreBase.Game.QuestManager.Changed += QuestManagerOnChanged;
		CoreBase.Game.TaskManager.Changed += TaskManagerOnChangedHandler;
		CoreBase.Server.VipStatus.Changed += VipStatusChangedHandler;
		CoreBase.Game.TaskManager.Refresh += TaskManagerRefreshHandler;
		// CompetitionsManager.Changed gets two handlers, this one and another below. This one
		// refreshes the timer and the events count; the later one refreshes the kingdom-battle
		// button.
		CoreBase.Game.CompetitionsManager.Changed += CompetitionChangedHandler;
		ViewSwitcher.Instance.Changed += ViewSwitcherOnChanged;
		PanelManager.Instance.PanelClosed += OnPanelClosed;
		CityView_v2.Instance.CityLoaded += CityLoadedHandler;
		CoreBase.Game.CompetitionsManager.Added += CompetitionEventsAddedHandler;
		CoreBase.Game.CompetitionsManager.Deleted += CompetitionEventsDeletedHandler;
		CoreBase.Game.CompetitionsManager.Changed += CompetionChangedHandler;
		// The loop is hosted by PanelManager.Instance, and Unity stops it if that host object is
		// deactivated or destroyed.
		PanelManager.Instance.StartCoroutine(UpdateCoroutine());
		QuestClickEffectEnable = false;
		TasksClickEffectEnable = false;
		EventsClickEffectEnable = false;
		KingdomsButtonEffectEnable = false;
		// Default icon height, the same value UpdateQuestIcon uses for quests outside the Train
		// category.
		IconHeight = 94;
	}

	/// <summary>
	/// Adding and deleting competition events both recount the in-progress event competitions; the
	/// ids passed in are ignored.
	/// </summary>
	private void CompetitionEventsDeletedHandler(int v)
	{
		UpdateCompetitionData();
	}

	private void CompetitionEventsAddedHandler(System.Collections.Generic.List<int> v)
	{
		UpdateCompetitionData();
	}

	/// <summary>
	/// Counts competitions of type Events whose status is Progress. Example: three entries, two of
	/// them Events in Progress and one an Events entry with another status, give ItemCount 2. With
	/// no user, the previous ItemCount is kept.
	/// </summary>
	private void UpdateCompetitionData()
	{
		if (CoreBase.Game.User != null)
		{
			int num = 0;
			foreach (System.Collections.Generic.KeyValuePair<int, CompetitionData> competition in CoreBase.Game.User.Competitions)
			{
				if (competition.Value.CompetitionsType == Braredex.Vikings.Server.API.Dictionary.CompetitionsType.Events && competition.Value.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Progress)
				{
					num++;
				}
			}
			ItemCount = num;
		}
	}

	private void UserManagerOnUserChanged()
	{
		UpdateQuestIcon();
		// Unsubscribing makes this a one-shot handler for the first user change after Init.
		CoreBase.Game.UserManager.UserChanged -= UserManagerOnUserChanged;
	}

	public void QuestButtonPressStart()
	{
		QuestClickEffectEnable = true;
	}

	public void QuestButtonPressEnd()
	{
		QuestClickEffectEnable = false;
	}

	public void TasksButtonPressStart()
	{
		TasksClickEffectEnable = true;
	}

	public void TasksButtonPressEnd()
	{
		TasksClickEffectEnable = false;
	}

	public void EventsButtonPressStart()
	{
		EventsClickEffectEnable = true;
	}

	public void EventsButtonPressEnd()
	{
		EventsClickEffectEnable = false;
	}

	/// <summary>
	/// A quest popup is raised on city load only if the current view is still the city.
	/// </summary>
	private void CityLoadedHandler()
	{
		if (ViewSwitcher.Instance.CurrentViewType == GUILocationType.City)
		{
			InvokeQuestPopup();
		}
	}

	private void OnPanelClosed(DynamicControl dynamicControl)
	{
		// Closing a dialog does not schedule a quest popup. Closing any other panel waits half a
		// second first; see QuestPopupTimeout.
		if (!(dynamicControl is DynamicDialog))
		{
			PanelManager.Instance.StartCoroutine(QuestPopupTimeout());
		}
	}

	/// <summary>
	/// The kingdom button is refreshed on every view switch; entering the city also offers the
	/// quest popup.
	/// </summary>
	private void ViewSwitcherOnChanged()
	{
		UpdateKingdomsBattleButton();
		if (ViewSwitcher.Instance.CurrentViewType == GUILocationType.City)
		{
			InvokeQuestPopup();
		}
	}

	/// <summary>
	/// Any quest change refreshes the icon and counts, but only a completion raises the popup.
	/// </summary>
	private void QuestManagerOnChanged(Data.QuestEventData questEventData, QuestChangedType type)
	{
		UpdateQuestIcon();
		if (type == QuestChangedType.Completed)
		{
			InvokeQuestPopup();
		}
	}

	/// <summary>
	/// Precondition: CoreBase.Game.User must be non-null, because its Quests are read directly.
	/// </summary>
	private void UpdateQuestIcon()
	{
		CurrentQuests quests = CoreBase.Game.User.Quests;
		IsAllQuestsFinished = (quests.Recommended == null);
		CompletedQuestsCount = quests.Completed.Count;
		// The quest with Id 986 is left out of the displayed completed count. The break limits the
		// decrement to one. Example: five completed quests that include Id 986 show 4.
		foreach (DictionaryInfo.QuestBase completed in quests.Completed)
		{
			if (completed.Id == 986)
			{
				CompletedQuestsCount--;
				break;
			}
		}
		// With no recommended quest the icon is cleared, while the name, the height and _iconPath
		// keep their previous values.
		if (quests.Recommended == null)
		{
			IconImage = null;
			return;
		}
		IconHeight = ((quests.Recommended.Category != QuestCategory.Train) ? 94 : 106);
		CurrentQuestName = Helper.LocalizedToNGUIString(Language.Quests.Screen_QuestsName[quests.Recommended.Id]);
		string currentIconPath = quests.Recommended.Icon;
		// The icon is reloaded only when the path differs. The old asset is released before
		// _iconPath is replaced, because the unload call uses the old path.
		if (this._iconPath != currentIconPath)
		{
			Bundles.Textures.UnloadAsset(this._iconPath, UnloadType.NormalSkipUnload);
			this._iconPath = currentIconPath;
			Bundles.Textures.Load(new LoadWaiter<Texture2D>
			{
				Preload = false,
				sender = this,
				Callback = delegate(Texture2D texture)
				{
					// Loads finish later. If another UpdateQuestIcon changed _iconPath in the
					// meantime, this texture is discarded, so an older load cannot replace the
					// newer icon.
					if (this._iconPath == currentIconPath)
					{
						IconImageProperty.SetValue(texture);
					}
				}
			}, this._iconPath, false, 1);
		}
	}

	/// <summary>
	/// After the half-second wait, the popup is raised only if no panel is visible at that moment.
	/// For example, when one panel closes and another opens in its place, no popup appears.
	/// </summary>
	private System.Collections.IEnumerator QuestPopupTimeout()
	{
		yield return new WaitForSeconds(0.5f);
		if (!PanelManager.Instance.IsAnyPanelVisible)
		{
			InvokeQuestPopup();
		}
	}

	/// <summary>
	/// Task list changes and VIP status changes both just recount the completed and available tasks
	/// through TaskManagerRefreshHandler.
	/// </summary>
	private void TaskManagerOnChangedHandler(UpdateTypes type, System.Collections.Generic.List<string> keys)
	{
		TaskManagerRefreshHandler();
	}

	private void VipStatusChangedHandler(UpdateTypes type, VipStatusEventData data)
	{
		TaskManagerRefreshHandler();
	}

	private void TaskManagerRefreshHandler()
	{
		CompletedTasksCount = DataHelper.GetCompletedTasksCount();
		AvailableTasksCount = DataHelper.GetAvailableTasksCount();
	}

	/// <summary>
	/// Endless loop: it refreshes once per second until Unity stops the coroutine.
	/// </summary>
	private System.Collections.IEnumerator UpdateCoroutine()
	{
		while (true)
		{
			UpdateData();
			yield return new WaitForSeconds(1f);
		}
	}

	private void UpdateData()
	{
		TasksRefreshTime = Helper.SecondsToString(CoreBase.Game.TaskManager.Time, " ");
		UpdateCompetition();
		if (CoreBase.Game.User != null)
		{
			// The kingdom label and finish time update only while a kingdom competition is active.
			// For a competition type other than the two checked here, the label keeps its previous
			// text.
			if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive)
			{
				if (CoreBase.Game.CompetitionsManager.KingdomBattleCompetition.CompetitionsType == Braredex.Vikings.Server.API.Dictionary.CompetitionsType.RandomKingdomBattle)
				{
					KingdomsBattleLabel = Language.KingdomsWar.KingdomsBattle_Plashka;
				}
				if (CoreBase.Game.CompetitionsManager.KingdomBattleCompetition.CompetitionsType == Braredex.Vikings.Server.API.Dictionary.CompetitionsType.KingdomDiplomacyAndWar)
				{
					KingdomsBattleLabel = Language.KingdomsWar.KingdomsBattle_Revenge;
				}
				KingdomsBattleFinishTime = Helper.SecondsToString(CoreBase.Game.CompetitionsManager.KingdomBattleCompetition.RemainingTime, " ");
			}
		}
	}

	private void CompetitionChangedHandler()
	{
		UpdateCompetition();
	}

	/// <summary>
	/// The competition timer is shown only when the not-completed value is above zero. For example,
	/// a value of 0 hides the timer, but CompetitionTime is still formatted. ItemCount is then
	/// recounted.
	/// </summary>
	private void UpdateCompetition()
	{
		float notCompletedCompetitions = DataHelper.GetNotCompletedCompetitions();
		ShowCompetitionTimer = (notCompletedCompetitions > 0f);
		CompetitionTime = Helper.SecondsToString(notCompletedCompetitions, " ");
		UpdateCompetitionData();
	}

	public void KingdomsButtonPressStart()
	{
		KingdomsButtonEffectEnable = true;
	}

	public void KingdomsButtonPressEnd()
	{
		KingdomsButtonEffectEnable = false;
	}

	/// <summary>
	/// The button is enabled only in World or Kingdoms view while a kingdom competition is active.
	/// The popup is still offered in those views when no competition is active, since
	/// InvokeKingdomsBattlePopup checks only for a user.
	/// </summary>
	private void UpdateKingdomsBattleButton()
	{
		bool flag = ViewSwitcher.Instance.CurrentViewType == GUILocationType.World || ViewSwitcher.Instance.CurrentViewType == GUILocationType.Kingdoms;
		KingdomsBattleEnable = (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive && flag);
		if (flag)
		{
			InvokeKingdomsBattlePopup();
		}
	}

	/// <summary>
	/// Second handler on CompetitionsManager.Changed, subscribed in Init; it refreshes the
	/// kingdom-battle button.
	/// </summary>
	private void CompetionChangedHandler()
	{
		UpdateKingdomsBattleButton();
	}
}
