using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Opens, stacks and closes every screen of the client. It lives on the scene object that holds
/// the panels (under the NGUI root); Awake makes it the Instance. Panels are laid out in a 768
/// unit wide space whose origin is the top centre of the screen (PanelsRoot). The last panel of
/// the stack is the active one; a full panel hides the panels below it, a dialog leaves them on
/// screen.
/// </summary>
public class PanelManager : MonoBehaviour
{
	/// <summary>Width of the panel space in panel units.</summary>
	public const int PanelsWidth = 768;

	/// <summary>Frames a panel waits before it shows a control that opens with it.</summary>
	public static int DefaultControlShowFrameDelay = 2;

	public int UpPanelHeight = 100;
	public int LargeUpPanelHeight = 150;
	public int OutdoorUpPanelHeight = 150;
	public int BottomPanelHeight = BottomPanel.panelHeight;

	private readonly List<DynamicPanel> _panels = new List<DynamicPanel>();
	private Transform _panelsRoot;
	private int _screenWidth;
	private int _screenHeight;
	private bool _outdoorFullscreen;

	public static PanelManager Instance { get; private set; }

	public event EmptyHandler FrameUpdate;
	public event EmptyHandler FrameLateUpdate;
	public event EmptyHandler ScreenSizeChanged;
	public event EmptyHandler PanelAllClosed;
	public event ParameterHandler<DynamicControl> PanelOpened;
	public event ParameterHandler<DynamicControl> PanelClosed;
	public event ParameterHandler<bool> PanelWillChange;
	public event Parameter2Handler<bool, bool> OutdoorFullscreenChanged;

	/// <summary>Pixels per panel unit.</summary>
	public float Scale { get; private set; }

	public Transform PanelsRoot
	{
		get { return _panelsRoot; }
	}

	/// <summary>The whole screen, top edge at yMin (0), in panel units.</summary>
	public Rect FullRect
	{
		get { return new Rect(-PanelsWidth / 2f, 0f, PanelsWidth, ScreenHeight); }
	}

	/// <summary>The screen between the upper and the bottom panel, top edge at yMin.</summary>
	public Rect PanelRect
	{
		get
		{
			return new Rect(-PanelsWidth / 2f, -UpPanelHeight, PanelsWidth, ScreenHeight - UpPanelHeight - BottomPanelHeight);
		}
	}

	public bool IsPanelOpening { get; set; }

	public DynamicPanel ActivePanel
	{
		get { return _panels.Count > 0 ? _panels[_panels.Count - 1] : null; }
	}

	public int PanelCount
	{
		get { return _panels.Count; }
	}

	/// <summary>The data of the panel under the active one.</summary>
	public PanelData PreviousData
	{
		get
		{
			var panel = GetPrevPanel();
			return panel != null ? panel.Data : null;
		}
	}

	public bool IsAnyPanelVisible
	{
		get
		{
			for (int i = 0; i < _panels.Count; i++)
			{
				if (_panels[i].Visible) return true;
			}
			return false;
		}
	}

	/// <summary>True while no visible panel but dialogs covers the scene.</summary>
	public bool IsSceneVisible
	{
		get
		{
			for (int i = 0; i < _panels.Count; i++)
			{
				if (_panels[i].Visible && !(_panels[i] is DynamicDialog)) return false;
			}
			return true;
		}
	}

	public bool IsAnyAllianceCityPanelVisible
	{
		get
		{
			for (int i = 0; i < _panels.Count; i++)
			{
				var panel = _panels[i];
				if (panel.Visible && panel.Data != null && panel.Data.IsAllianceCityPanel) return true;
			}
			return false;
		}
	}

	private float ScreenHeight
	{
		get { return Screen.height / Scale; }
	}

	#region MonoBehaviour

	protected virtual void Awake()
	{
		Instance = this;
		var root = new GameObject("PanelsRoot");
		root.layer = gameObject.layer;
		_panelsRoot = root.transform;
		_panelsRoot.parent = transform;
		_panelsRoot.localScale = Vector3.one;
		UpdateScreenSize();
	}

	protected virtual void Update()
	{
		if (_screenWidth != Screen.width || _screenHeight != Screen.height)
		{
			UpdateScreenSize();
			for (int i = 0; i < _panels.Count; i++)
			{
				_panels[i].Update();
			}
			if (ScreenSizeChanged != null) ScreenSizeChanged();
		}
		if (FrameUpdate != null) FrameUpdate();
	}

	protected virtual void LateUpdate()
	{
		if (FrameLateUpdate != null) FrameLateUpdate();
	}

	protected virtual void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	private void UpdateScreenSize()
	{
		_screenWidth = Screen.width;
		_screenHeight = Screen.height;
		Scale = _screenWidth > 0 ? _screenWidth / (float)PanelsWidth : 1f;
		// The root sits at the top centre of the screen, the manager's object at its centre.
		_panelsRoot.localPosition = new Vector3(0f, Mathf.Round(ScreenHeight / 2f), 0f);
	}

	#endregion

	#region Stack

	/// <summary>
	/// Creates the screen of the given type (its Veltelix override when there is one), hands it
	/// the data and shows it on top of the stack. A non-negative delay opens it that many seconds
	/// later.
	/// </summary>
	public DynamicPanel OpenPanel(Type type, PanelData data = null, float delay = -1f)
	{
		if (delay > 0f)
		{
			StartCoroutine(OpenPanelLater(type, data, delay));
			return null;
		}
		var panel = CreatePanel(type);
		if (panel == null) return null;
		ShowPanel(panel, data ?? new PanelData());
		return panel;
	}

	private IEnumerator OpenPanelLater(Type type, PanelData data, float delay)
	{
		yield return new WaitForSeconds(delay);
		OpenPanel(type, data);
	}

	private static DynamicPanel CreatePanel(Type type)
	{
		if (type == null || !typeof(DynamicPanel).IsAssignableFrom(type))
		{
			CoreBase.LogError("PanelManager: {0} is not a panel", type);
			return null;
		}
		// A screen named through typeof(...) takes its Veltelix override as IoCSetup resolves it.
		var resolve = typeof(IoCSetup).GetMethod("ResolveType").MakeGenericMethod(type);
		var resolved = (Type)resolve.Invoke(null, null) ?? type;
		if (resolved.IsAbstract)
		{
			CoreBase.LogError("PanelManager: {0} has no implementation", resolved);
			return null;
		}
		return (DynamicPanel)Activator.CreateInstance(resolved, true);
	}

	private void ShowPanel(DynamicPanel panel, PanelData data)
	{
		var willSceneBeVisible = IsSceneVisible && panel is DynamicDialog;
		if (PanelWillChange != null) PanelWillChange(willSceneBeVisible);

		IsPanelOpening = true;
		if (data.Topmost.HasValue) panel.Topmost = data.Topmost.Value;

		var covered = new List<DynamicPanel>(_panels);
		_panels.Add(panel);
		panel.OrderIndex = _panels.Count - 1;

		panel.Create(data);
		panel.Visible = true;
		panel.Update();

		// A full panel hides the panels under it, and those that may be rebuilt free their
		// controls until they come back on top.
		if (!(panel is DynamicDialog))
		{
			foreach (var below in covered)
			{
				if (!below.Visible) continue;
				below.Visible = false;
				if (!below.DontCleanPanel && below.IsCreated)
				{
					below.IsCleaning = true;
					below.Clean();
				}
			}
		}

		panel.OpenTween(OpenTweenDone);
		panel.FireOpened();
		if (PanelOpened != null) PanelOpened(panel);
	}

	private void OpenTweenDone(DynamicControl control)
	{
		IsPanelOpening = false;
	}

	/// <summary>
	/// Takes the panel off the stack, plays its close animation and cleans it; the panels it
	/// covered come back on screen.
	/// </summary>
	private void RemovePanel(DynamicPanel panel, bool restoreBelow)
	{
		var index = _panels.IndexOf(panel);
		if (index < 0) return;

		var willSceneBeVisible = true;
		for (int i = 0; i < _panels.Count; i++)
		{
			if (i != index && !(_panels[i] is DynamicDialog) && (restoreBelow || i > index)) willSceneBeVisible = false;
		}
		if (PanelWillChange != null) PanelWillChange(willSceneBeVisible);

		_panels.RemoveAt(index);
		for (int i = 0; i < _panels.Count; i++)
		{
			_panels[i].OrderIndex = i;
		}

		panel.IsCleaning = true;
		panel.CloseTween(control =>
		{
			panel.Clean();
			if (panel.Data != null) panel.Data.Clean();
		});
		IsPanelOpening = false;

		if (restoreBelow) RestoreTopPanels();

		if (PanelClosed != null) PanelClosed(panel);
		if (_panels.Count == 0 && PanelAllClosed != null) PanelAllClosed();
	}

	/// <summary>Shows the top panel and, under dialogs, the panels down to the first full one.</summary>
	private void RestoreTopPanels()
	{
		for (int i = _panels.Count - 1; i >= 0; i--)
		{
			var panel = _panels[i];
			if (!panel.IsCreated) panel.Create(null);
			panel.Visible = true;
			panel.Update();
			if (!(panel is DynamicDialog)) break;
		}
	}

	public T GetPanel<T>() where T : DynamicPanel
	{
		for (int i = _panels.Count - 1; i >= 0; i--)
		{
			var panel = _panels[i] as T;
			if (panel != null) return panel;
		}
		return null;
	}

	public DynamicPanel GetPrevPanel()
	{
		return _panels.Count > 1 ? _panels[_panels.Count - 2] : null;
	}

	/// <summary>The panel right under the given one in the stack.</summary>
	public DynamicPanel GetPrevSiblingPanel(DynamicPanel panel)
	{
		var index = _panels.IndexOf(panel);
		return index > 0 ? _panels[index - 1] : null;
	}

	public int GetPanelsCount()
	{
		return _panels.Count;
	}

	public void OutdoorFullscreen(bool fullscreen, bool forced)
	{
		_outdoorFullscreen = fullscreen;
		if (OutdoorFullscreenChanged != null) OutdoorFullscreenChanged(_outdoorFullscreen, forced);
	}

	/// <summary>
	/// Steps back: the active panel handles it itself when its Back returns true, otherwise it
	/// closes.
	/// </summary>
	public static void Back()
	{
		if (Instance == null) return;
		var panel = Instance.ActivePanel;
		if (panel == null) return;
		if (panel.IsCleaning && !panel.IsCreated) return;
		if (panel.Back()) return;
		Instance.RemovePanel(panel, true);
	}

	/// <summary>Back one frame later, for a panel that finds on opening that it has nothing to show.</summary>
	public static void DelayedBack()
	{
		Helper.Wait1Frame(Back);
	}

	/// <summary>Closes the alerts over the active panel, then steps back from it.</summary>
	public static void BackWithAlert()
	{
		CloseAlerts();
		Back();
	}

	/// <summary>Closes the panel: it is marked closing, so its Back lets it go.</summary>
	public static void Close(DynamicPanel panel)
	{
		if (Instance == null || panel == null) return;
		if (panel.Data != null) panel.Data.IsClose = true;
		if (panel.Back()) return;
		Instance.RemovePanel(panel, true);
	}

	public static void CloseAll()
	{
		if (Instance == null) return;
		var panels = Instance._panels;
		while (panels.Count > 0)
		{
			var panel = panels[panels.Count - 1];
			if (panel.Data != null) panel.Data.IsClose = true;
			Instance.RemovePanel(panel, false);
		}
	}

	public static void CloseAlerts()
	{
		if (Instance == null) return;
		var panels = Instance._panels;
		for (int i = panels.Count - 1; i >= 0; i--)
		{
			if (i < panels.Count && panels[i] is AlertDialog)
			{
				if (panels[i].Data != null) panels[i].Data.IsClose = true;
				Instance.RemovePanel(panels[i], i == panels.Count - 1);
			}
		}
	}

	private static void Open<T>(PanelData data = null) where T : DynamicPanel
	{
		Instance.OpenPanel(typeof(T), data);
	}

	private static PanelData CityData(int cityId)
	{
		var data = new PanelData();
		data.CityId = cityId;
		return data;
	}

	#endregion

	#region Alerts

	/// <summary>What an alert dialog shows and does; AlertDialog reads it from its PanelData.</summary>
	public class AlertDialogData
	{
		public const string Key = "alertData";

		public string Caption { get; set; }
		public string Text { get; set; }
		public string WarningMessage { get; set; }
		public Action YesAction { get; set; }
		public string YesText { get; set; }
		public Action NoAction { get; set; }
		public string NoText { get; set; }
		public Action CloseAction { get; set; }
		public bool HideYesButton { get; set; }
		public bool ShowCloseXButton { get; set; }
		/// <summary>The map point the alert is about, if any.</summary>
		public Point Point { get; set; }
	}

	public static void OpenAlertDialog(AlertDialogData alert)
	{
		var data = new PanelData();
		data.Set(AlertDialogData.Key, alert);
		Open<AlertDialog>(data);
	}

	/// <summary>Action1 is the first (yes) button; without action2 the second button is not shown.</summary>
	public static void OpenAlertDialog(string caption, string text, Action action1, string text1, Action action2 = null, string text2 = null, bool showCloseXButton = false)
	{
		var alert = new AlertDialogData
		{
			Caption = caption,
			Text = text,
			ShowCloseXButton = showCloseXButton
		};
		if (action2 == null && text2 == null)
		{
			// A single button is the closing one.
			alert.HideYesButton = true;
			alert.NoAction = action1;
			alert.NoText = text1;
		}
		else
		{
			alert.YesAction = action1;
			alert.YesText = text1;
			alert.NoAction = action2;
			alert.NoText = text2;
		}
		OpenAlertDialog(alert);
	}

	public static void OpenAlertWithoutYesButton(string caption, string text, Action noAction, string noText, bool showCloseXButton = false)
	{
		OpenAlertDialog(new AlertDialogData
		{
			Caption = caption,
			Text = text,
			HideYesButton = true,
			NoAction = noAction,
			NoText = noText,
			ShowCloseXButton = showCloseXButton
		});
	}

	public static void OpenWarningDialog(string text)
	{
		OpenAlertWithoutYesButton(Language.Message.Attention, text, Back, Language.Common.Close);
	}

	public static void ShowImposibleAction()
	{
		OpenWarningDialog(Language.Message.ImpossibleAction);
	}

	public static void ShowError(string caption, string text, string code = null, string buttonText = null, Action buttonAction = null, string message = null)
	{
		var data = new PanelData();
		data.Set("caption", caption);
		data.Set("text", text);
		data.Set("errorCode", code);
		data.Set("additionalMessage", message);
		data.Set("buttonText", buttonText);
		data.Set("buttonAction", buttonAction);
		data.Topmost = true;
		Open<ConnectionErrorDialog>(data);
	}

	public static void ShowMaintenance()
	{
		Open<MaintenanceDialog>();
	}

	public static void ShowUpdate(string url, bool isRequired)
	{
		var data = new PanelData();
		data.Set("url", url);
		data.Set("isRequired", isRequired);
		Open<UpdateDialog>(data);
	}

	public static void OpenNotEnoughtMoneyDialog()
	{
		Open<NotEnoughMoneyDialog>();
	}

	/// <summary>The clan creation shortfall: the dialog closes with the given control.</summary>
	public static void OpenNotEnoughtMoneyForClanDialog(DynamicControl parentControl, Action closeAction)
	{
		var data = new PanelData();
		data.Set("parentControl", parentControl);
		Open<NotEnoughMoneyDialog>(data);
	}

	public static void ShowRemoveBookmark(int key)
	{
		OpenAlertDialog(Language.Bookmarks_Dialog.DeleteBookmark, Language.Bookmarks_Dialog.YouSureDeleteBookmark,
			() =>
			{
				Back();
				CoreBase.Server.User.RemoveBookmark(key);
			}, Language.Common.Yes, Back, Language.Common.Noo);
	}

	public static void ShowCancelResearch(string queueKey, bool closePanel)
	{
		OpenAlertDialog(Language.Message.Attention, Language.Researches_Dialog.YouSureYouWantCancelResearch,
			() =>
			{
				Back();
				CoreBase.Server.Research.Cancel(queueKey);
				if (closePanel) Back();
			}, Language.Common.Yes, Back, Language.Common.Noo);
	}

	public static void OpenBarrackIsTrainingDialog(int cityId, string queueKey, UnitId unitId, int count, bool isDestroy = false)
	{
		OpenAlertDialog(Language.SpeedUpProcess_Dialog.TrainingWarriorInProgress,
			isDestroy ? Language.Message.ImpossibleToDemolishBarracksDuringTrainingWarriorsSpeedUpTrainingProcess : Language.Units_Dialog.UnitsTrainingInProgress,
			() =>
			{
				Back();
				ShowUnitTrainingSpeedup(cityId, queueKey);
			}, Language.Common.GoTo, Back, Language.Common.Close);
	}

	public static void ShowPlayerLessThanLevelSixDialog(DynamicControl sender, Data.WorldLocationData location, MarchType marchType, AssaultData assault)
	{
		OpenAlertDialog(Language.Message.Attention, Language.Message.AttackCityLvlLessSix,
			() =>
			{
				Back();
				if (assault != null)
				{
					var data = CityData(CoreBase.Game.User.CurrentCityId);
					data.WorldLocation = location;
					data.Set("marchType", marchType);
					data.Set("assaultData", assault);
					Instance.OpenPanel(IoCSetup.ResolveType<WorldSendAssaultPanel>(), data);
				}
				else
				{
					ShowWorldSendUnitsPanel(location, marchType);
				}
			}, Language.Common.Yes, Back, Language.Common.Noo);
	}

	public static void OpenAssaultRequirementsDialog(bool militaryBlock, bool alliance, bool playerLevel, bool playerAlliance)
	{
		OpenAlertWithoutYesButton(Language.Message.ConditionsOfOnslaught, Language.Message.ImpossibleAction, Back, Language.Common.Close);
	}

	public static void OpenMoveCityWithAllianceDialog(Action yesAction)
	{
		OpenAlertDialog(Language.Message.Attention, Language.Kingdom_Dialog.AreYouSureYouWantToLeaveClanAndMoveYourTown,
			yesAction, Language.Common.Yes, Back, Language.Common.Noo);
	}

	public static void OpenDignityAlert(Data.UserData user, int dignityId, Action yesAction, Action noAction)
	{
		OpenAlertDialog(Language.Message.Attention, Language.Alliance_PlayerIn_Dialog.ChooseTitleForThisJarl,
			yesAction, Language.Common.Yes, noAction, Language.Common.Noo);
	}

	public static void OpenAllianceLeaveWarning()
	{
		CoreBase.Game.AllianceManager.LeaveAlliance();
	}

	/// <summary>Step 0 asks the player; step 1 deletes the profile on the server.</summary>
	public static void DeleteUserProfile(int step = 0)
	{
		if (step == 0)
		{
			OpenAlertDialog(Language.Message.DeleteProfileOfPlayer,
				Language.Message.DeletingPlayerProfileMeansCompleteRemovalOfAllGameAchievementsAfterwardsYouHaveToStartDevelopmentAnewYouSureYouWantToDeleteProfile,
				() =>
				{
					Back();
					DeleteUserProfile(1);
				}, Language.Common.Yes, Back, Language.Common.Noo);
			return;
		}
		CoreBase.Server.User.DeleteProfile();
	}

	#endregion

	#region Buildings

	public static void OpenBuildingPanel(Data.BuildingData building, int tabIndex = -1, int requiredLevel = 0)
	{
		if (building == null) return;
		var data = CityData(building.CityId);
		data.PlacementId = building.PlacementId;
		data.Set("buildingData", building);
		if (tabIndex >= 0) data.Set("tabIndex", tabIndex);
		if (requiredLevel > 0) data.Set("requiredLevel", requiredLevel);
		Open<BuildingPanel>(data);
	}

	/// <summary>The panel of a building not built yet, for the given placement.</summary>
	public static void OpenBuildingPanel(int cityId, int placementId, DictionaryInfo.Building building)
	{
		var data = CityData(cityId);
		data.PlacementId = placementId;
		data.Set("building", building);
		Open<BuildingPanel>(data);
	}

	/// <summary>An empty placement opens the building store; a built one its building.</summary>
	public static void OpenPlacementPanel(int cityId, int placementId, Data.BuildingData building = null, int tabIndex = -1, bool isAllianceCity = false)
	{
		if (building != null)
		{
			OpenBuildingPanel(building, tabIndex);
			return;
		}
		var data = CityData(cityId);
		data.PlacementId = placementId;
		data.IsAllianceCityPanel = isAllianceCity;
		Open<BuildingsStorePanel>(data);
	}

	private static void OpenBuildingByType(DictionaryInfo.BuildingType type, int tabIndex, int cityId = -1)
	{
		if (cityId < 0) cityId = CoreBase.Game.User.CurrentCityId;
		var building = DataHelper.GetBuildingByType(type, cityId);
		if (building == null)
		{
			ShowImposibleAction();
			return;
		}
		OpenBuildingPanel(building, tabIndex);
	}

	public static void OpenResearches(int cityId)
	{
		OpenBuildingByType(DictionaryInfo.BuildingType.Academy, 1, cityId);
	}

	public static void OpenResearches(int cityId, ResearchType researchType)
	{
		var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Academy, cityId);
		if (building == null)
		{
			ShowImposibleAction();
			return;
		}
		var data = CityData(cityId);
		data.PlacementId = building.PlacementId;
		data.Set("buildingData", building);
		data.Set("tabIndex", 1);
		data.ResearchType = researchType;
		Open<BuildingPanel>(data);
	}

	public static void OpenCraft()
	{
		OpenBuildingByType(DictionaryInfo.BuildingType.Forge, 2);
	}

	public static void OpenJewelry()
	{
		OpenBuildingByType(DictionaryInfo.BuildingType.Jewelry, 1);
	}

	public static void OpenJewelryCraft()
	{
		OpenBuildingByType(DictionaryInfo.BuildingType.Jewelry, 1);
	}

	public static void OpenMarchPanel()
	{
		OpenBuildingByType(DictionaryInfo.BuildingType.CommandCenter, 2);
	}

	public static void OpenPlayerProfile()
	{
		OpenBuildingByType(DictionaryInfo.BuildingType.Castle, 1);
	}

	public static void OpenHeroPanel(int tabIndex)
	{
		OpenBuildingByType(DictionaryInfo.BuildingType.PalaceWarrior, tabIndex);
	}

	public static void OpenHeroPanel(HeroSectionType section)
	{
		OpenHeroPanel((int)section);
	}

	public static void OpenDeleteBuildingDialog(Data.BuildingData building)
	{
		var data = CityData(building.CityId);
		data.Set("buildingData", building);
		Open<DeleteBuildingDialog>(data);
	}

	public static void OpenBuildingIsInProcessDialog()
	{
		Instance.OpenPanel(IoCSetup.ResolveType<BuildingIsInProcessContainer>(), CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void OpenResearchIsInProcessDialog()
	{
		Instance.OpenPanel(IoCSetup.ResolveType<ResearchIsInProcessDialog>(), CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void OpenUnitDetails(int cityId, UnitId unitId, bool isMyUnit = true, bool isOnlyInfo = true, bool isDismissal = false, bool isTraining = false, int count = 0, int expectedCount = 0)
	{
		var data = CityData(cityId);
		data.Set("unitId", unitId);
		data.Set("isMyUnit", isMyUnit);
		data.Set("isOnlyInfo", isOnlyInfo);
		data.Set("isDismissal", isDismissal);
		data.Set("count", count);
		Open<UnitPanel>(data);
	}

	public static void OpenFullScreenImagePanel(int cityId, UnitId unitId, int fraction)
	{
		var data = CityData(cityId);
		data.Set("unitId", unitId);
		data.Set("fraction", fraction);
		Open<FullScreenImagePanel>(data);
	}

	public static void OpenResourceBuyPanel(int cityId, DictionaryInfo.Obtains obtains, int count = 1)
	{
		var data = CityData(cityId);
		data.Set("obtains", obtains);
		data.Set("count", count);
		Open<ResourcesShopPanel>(data);
	}

	#endregion

	#region Speedups

	private static void OpenSpeedup<T>(int cityId, string queueKey, PanelData data = null) where T : SpeedupPanel
	{
		data = data ?? new PanelData();
		data.CityId = cityId;
		data.QueueKey = queueKey;
		Open<T>(data);
	}

	public static void ShowBuildingSpeedup(int cityId, string queueKey, bool isDestroy)
	{
		var data = new PanelData();
		data.Set("isDestroy", isDestroy);
		OpenSpeedup<BuildingSpeedupPanel>(cityId, queueKey, data);
	}

	public static void ShowResearchSpeedup(string queueKey)
	{
		OpenSpeedup<ResearchSpeedupPanel>(CoreBase.Game.User.CurrentCityId, queueKey);
	}

	public static void ShowUnitTrainingSpeedup(int cityId, string queueKey)
	{
		OpenSpeedup<UnitTrainingSpeedupPanel>(cityId, queueKey);
	}

	public static void ShowMarchSpeedup(int cityId, string queueKey)
	{
		OpenSpeedup<MarchSpeedupPanel>(cityId, queueKey);
	}

	public static void ShowHospitalSpeedup(int cityId, string queueKey, EmptyHandler changeVisibility = null)
	{
		var data = new PanelData();
		if (changeVisibility != null) data.Set("changeVisibility", changeVisibility);
		OpenSpeedup<HospitalSpeedupPanel>(cityId, queueKey, data);
	}

	public static void ShowTaskSpeedup(string taskId)
	{
		OpenSpeedup<TaskSpeedupPanel>(CoreBase.Game.User.CurrentCityId, taskId);
	}

	public static void ShowCraftSpeedup(string craftKey)
	{
		CraftSpeedup(CoreBase.Game.User.CurrentCityId, craftKey);
	}

	public static void CraftSpeedup(int cityId, string craftKey)
	{
		OpenSpeedup<CraftSpeedupPanel>(cityId, craftKey);
	}

	public static void JewelryCraftSpeedup(int cityId, string craftKey)
	{
		OpenSpeedup<JewleryCraftSpeedupPanel>(cityId, craftKey);
	}

	#endregion

	#region Items and boosts

	public static void OpenItemShop(ItemType itemType, int tabIndex = -1)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("itemType", itemType);
		if (tabIndex >= 0) data.Set("tabIndex", tabIndex);
		Open<ItemShopPanel>(data);
	}

	public static void OpenRequirementItemShop(DictionaryInfo.ItemPrice price)
	{
		OpenRequirementItemShop(CoreBase.Game.Dictionary.Items[price.ItemId], (int)price.Value);
	}

	public static void OpenRequirementItemShop(DictionaryInfo.Item item, int quantity)
	{
		if (item == null) return;
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("captionName", item.Name);
		data.Set("itemType", item.Type);
		data.Set("itemGroup", item.ItemGroup);
		data.Set("requiredItemId", item.Id);
		data.Set("requiredQuantity", quantity);
		Open<RequirementItemPanel>(data);
	}

	public static void OpenBoostPanel()
	{
		Open<BoostPanel>(CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void ShowActivateBoostDialog(DictionaryInfo.Item item, BoostType boostType, Action yesAction)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("item", item);
		data.Set("boostType", boostType);
		data.Set("yesClicked", yesAction);
		Instance.OpenPanel(IoCSetup.ResolveType<ActivateBoostDialog>(), data);
	}

	public static void ShowHasAlreadyActivatedBoostDialog(DictionaryInfo.Item item, Action yesAction)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("item", item);
		data.Set("yesClicked", yesAction);
		Open<HasAlreadyActivatedCitySkinDialog>(data);
	}

	public static void OpenCityRelocationConditionsDialog(Point point, Action<Point> useAction)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("caption", Language.Message.Attention);
		data.WorldLocationPoint = point;
		data.Set(CityRelocationContent.UseActionKey, useAction);
		Open<CityRelocationConditionsDialog>(data);
	}

	#endregion

	#region Bank

	/// <summary>
	/// Opens the swiped bank: it is the one the user model and the server speak to (the view mode
	/// of User, UserManager and UserPlugin); requiredMoney below zero closes it on any purchase.
	/// </summary>
	public static void OpenBank(int requiredMoney = -1, bool withoutRegular = false)
	{
		var data = new PanelData();
		data.Set("requiredMoney", requiredMoney);
		data.Set("withoutRegular", withoutRegular);
		Open<BankPanelSwiped.BankPanel>(data);
	}

	/// <summary>The bank from its button: no trigger offer pops up with it.</summary>
	public static void OpenBankWithoutTrigger(int requiredMoney = 0, bool withoutRegular = false)
	{
		OpenBank(requiredMoney, withoutRegular);
	}

	#endregion

	#region Hero

	public static void ShowHeroXpItems()
	{
		Open<HeroXpItemsPanel>(CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void ShowHeroSpellPowerItems()
	{
		Open<HeroSpellPowerItemsPanel>(CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void ShowHeroCharacteristics(int cityId)
	{
		Open<HeroCharacteristicsPanel>(CityData(cityId));
	}

	public static void ShowHeroSetCharacteristics(int cityId, int setId)
	{
		var data = CityData(cityId);
		data.Set("setId", setId);
		Open<HeroCharacteristicsPanel>(data);
	}

	public static void ShowHeroSkillsCategoryPanel(int cityId, int tabIndex)
	{
		var data = CityData(cityId);
		data.Set("tabIndex", tabIndex);
		Open<HeroSkillsCategoryPanel>(data);
	}

	public static void ShowHeroSetSkillsCategoryPanel(int cityId, int setId)
	{
		var data = CityData(cityId);
		data.Set("setId", setId);
		data.Set("notEditable", true);
		Open<HeroSkillsCategoryPanel>(data);
	}

	public static void ShowHeroSetsAddPointsPanel(int setId)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("setId", setId);
		Open<HeroSetsAddPointsPanel>(data);
	}

	public static void ShowHeroChangeName(int cityId)
	{
		Open<RenameHeroDialog>(CityData(cityId));
	}

	public static void ShowHeroChangeView(int cityId)
	{
		Open<ChangeSkinPanel>(CityData(cityId));
	}

	public static void ShowHeroInventory(int cityId, ProtectionType slotType, int slotIndex)
	{
		var data = CityData(cityId);
		data.Set("slotType", slotType);
		data.Set("slotId", slotIndex);
		Open<HeroInventoryPanel>(data);
	}

	public static void OpenStorehouseArmorPanel(Data.ArmorData armorData, DictionaryInfo.Armor armor)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.ArmorData = armorData;
		data.Set("armor", armor);
		Open<ArmorDetailsPanel>(data);
	}

	public static void OpenEnemyArmorPanel(Data.ArmorData armorData, DictionaryInfo.Armor armor)
	{
		var data = new PanelData();
		data.ArmorData = armorData;
		data.Set("armor", armor);
		Open<EnemyArmorDetailsPanel>(data);
	}

	public static void OpenCraftArmorPanel(DictionaryInfo.Armor armor, bool showProgress = false)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("armor", armor);
		data.Set("showProgress", showProgress);
		Open<CraftArmorPanel>(data);
	}

	public static void OpenHeroSetArmorPanel(Data.ArmorData armorData, DictionaryInfo.Armor armor, int setId, int slotId, bool isYellow, bool isRed)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.ArmorData = armorData;
		data.Set("armorData", armorData);
		data.Set("armor", armor);
		data.Set("setId", setId);
		data.Set("slotId", slotId);
		data.Set("isYellow", isYellow);
		data.Set("isRed", isRed);
		Open<HeroSetArmorDetailsPanel>(data);
	}

	public static void ShowDisassembleDialog(Data.ArmorData armorData, string text, bool isEquiped)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("armorData", armorData);
		data.Set("mainText", text);
		data.Set("isEquiped", isEquiped);
		Open<DisassembleItemDialog>(data);
	}

	#endregion

	#region World

	public static void ShowWorldLocationDialog(Data.WorldLocationData location, Point point)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.WorldLocation = location;
		data.WorldLocationPoint = point;
		Open<WorldLocationDialog>(data);
	}

	public static void ShowWorldLocationEditBookmarkDialog(Data.WorldLocationData location, bool isEdit, Point point = null)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.WorldLocation = location;
		data.WorldLocationPoint = point ?? (location != null ? location.Point : null);
		data.Set("BookmarkEdit", isEdit);
		Open<WorldLocationEditBookmarkDialog>(data);
	}

	public static void ShowWorldSendUnitsPanel(Data.WorldLocationData location, MarchType marchType)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.WorldLocation = location;
		data.WorldLocationPoint = location != null ? location.Point : null;
		data.Set("marchType", marchType);
		Open<WorldSendUnitsPanel>(data);
	}

	public static void ShowWorldWonderDialog(Data.WorldLocationData location)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.WorldLocation = location;
		Open<WorldWonderLocationDialog>(data);
	}

	public static void ShowWorldWonderPanel(Data.WorldLocationData location, int kingdomId, bool showDignityTab = false)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.WorldLocation = location;
		data.Set("kingdomId", kingdomId);
		data.Set("showDignityTab", showDignityTab);
		Open<WorldWonderPanel>(data);
	}

	public static void ShowKingdomLocationDialog(Data.KingdomData kingdom)
	{
		var data = new PanelData();
		data.Set("KingdomData", kingdom);
		Open<KingdomInfoDialog>(data);
	}

	public static void ShowGoToPositionDialog()
	{
		Open<GoToPositionDialog>();
	}

	public static void ShowDignitySelectPanel(Data.UserData user)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("selectedUser", user);
		Open<DignitySelectPanel>(data);
	}

	public static void OpenMiningInfoDialog(PanelData data = null)
	{
		Open<InfoDialog>(data);
	}

	public static void OpenMonsterDenInfoDialog(Data.LocationData location)
	{
		var data = new PanelData();
		data.Set("locationData", location);
		Open<InfoMonsterDenPanel>(data);
	}

	public static void OpenBookmarksPanel(bool editable = true, bool hideLocationBookmarks = false)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("forMail", !editable);
		data.Set("hideLocationBookmarks", hideLocationBookmarks);
		Open<BookmarksPanel>(data);
	}

	/// <summary>The navigator is the second tab of the watchtower.</summary>
	public static void OpenNavigation()
	{
		OpenBuildingByType(DictionaryInfo.BuildingType.Watchtower, 1);
	}

	#endregion

	#region Marches and alliance

	public static void OpenMarchDetails(Data.MarchBaseData march)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("march", march);
		Open<CommandCenterMarchDetailPanel>(data);
	}

	public static void OpenCancelMarchDialog(Data.MarchData march)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("march", march);
		Open<MarchCancelDialog>(data);
	}

	public static void OpenAssaultInfo(AssaultData assault = null)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("assaultData", assault);
		Open<AssaultDetailsPanel>(data);
	}

	public static void OpenEmbassyReinforceDetails(Data.ReinforceData reinforce, bool showHero, bool isWonderPanel, bool withTop)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("reinforce", reinforce);
		data.Set("showHero", showHero);
		data.Set("isWonderPanel", isWonderPanel);
		data.Set("withTop", withTop);
		Open<EmbassyReinforceDetailPanel>(data);
	}

	public static void OpenSendResourcePanel(Data.AllianceMemberData member, int cityId)
	{
		OpenSendResourcePanel(new ResourceRecipientData(member), cityId);
	}

	public static void OpenSendResourcePanel(ResourceRecipientData recipient, int cityId)
	{
		var data = CityData(cityId);
		data.Set(SendResourcesPanel.RecipientKey, recipient);
		Open<SendResourcesPanel>(data);
	}

	public static void ShowEnemyPlayerPanel(Data.UserStatistic user, EnemyPlayerPanel.EnemyPlayerPanelTab tab)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("user", user);
		data.Set("activeTab", tab);
		Open<EnemyPlayerPanel>(data);
	}

	public static void OpenAllianceRulesPanel(AllianceRulesPanel.Mode mode)
	{
		var data = new PanelData();
		data.Set("mode", mode);
		Open<AllianceRulesPanel>(data);
	}

	public static void OpenAllianceAddRulePanel(int position)
	{
		var data = new PanelData();
		data.Set(AllianceChangeRulePanel.POSITION_KEY, position);
		Open<AllianceChangeRulePanel>(data);
	}

	public static void OpenAllianceChangeRulePanel(Data.AllianceRuleData rule)
	{
		var data = new PanelData();
		data.Set(AllianceChangeRulePanel.RULE_KEY, rule);
		Open<AllianceChangeRulePanel>(data);
	}

	public static void OpenChangeLeaderPanel(bool leaveAlliance)
	{
		var data = new PanelData();
		data.Set("leaveAlliance", leaveAlliance);
		Open<AllianceGiveLeadershipPanel>(data);
	}

	public static void OpenUserInfoDialog(Data.ContactData contact)
	{
		var data = new PanelData();
		data.Set("user", contact);
		data.Set("type", UserInfoDialogType.Contact);
		Instance.OpenPanel(IoCSetup.ResolveType<UserInfoDialog>(), data);
	}

	public static void OpenUserInfoDialog(Data.BlacklistUserData user)
	{
		var data = new PanelData();
		data.Set("user", user);
		data.Set("type", UserInfoDialogType.Blacklist);
		Instance.OpenPanel(IoCSetup.ResolveType<UserInfoDialog>(), data);
	}

	public static void OpenAddBlacklistUserDialog(Data.UserData user)
	{
		var data = new PanelData();
		data.Set("user", user);
		Instance.OpenPanel(IoCSetup.ResolveType<AddBlacklistUserDialog>(), data);
	}

	public static void OpenAddUserContactDialog(Data.UserData user)
	{
		var data = new PanelData();
		data.Set("user", user);
		Open<AddContactDialog>(data);
	}

	public static void OpenBlackList()
	{
		Open<BlackListPanel>();
	}

	#endregion

	#region Menu screens

	public static void ShowMainMenu()
	{
		Open<MainMenuPanel>(CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void ShowSettings()
	{
		Open<SettingsPanel>();
	}

	public static void OpenNews()
	{
		Open<NewsPanel>();
	}

	public static void OpenMails()
	{
		Open<MailPanel>(CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void OpenAboutGame()
	{
		Open<AboutGamePanel>();
	}

	public static void OpenHelpDialog()
	{
		Open<HelpPanel>();
	}

	public static void OpenHowToPlayDialog()
	{
		Open<HelpPanel>();
	}

	public static void OpenGoogleSignIn()
	{
		Open<GoogleSignInPanel>();
	}

	public static void OpenSocialPanel()
	{
		Open<Social.SocialPanel>();
	}

	public static void OpenSaveSocialPanel()
	{
		Open<Social.LinkPanel>();
	}

	public static void OpenRestoreSocialPanel()
	{
		Open<Social.RestorePanel>();
	}

	public static void OpenPromocodePanel()
	{
		Open<PromocodePanel>();
	}

	public static void OpenPromoReward()
	{
		Open<PromocodeRewardPanel>();
	}

	public static void OpenQuestList()
	{
		Open<QuestListPanel>(CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void OpenTasksPanel()
	{
		Open<TasksPanel>(CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void OpenDailyBonusPanel()
	{
		Open<ChestPanel>();
	}

	public static void OpenDailyLoginBonusPanel()
	{
		Open<DailyLoginBonusPanel>();
	}

	public static void OpenEventsListPanel()
	{
		Open<CompetitionsListPanel>();
	}

	public static void OpenEventInfoPanel(int timerId, int tabIndex = 0)
	{
		var data = new PanelData();
		data.Set("timerId", timerId);
		data.Set("tabIndex", tabIndex);
		Open<CompetitionInfoPanel>(data);
	}

	public static void ShowRatings(int tabIndex = 0)
	{
		var data = new PanelData();
		data.Set("tabIndex", tabIndex);
		Open<RatingsPanel>(data);
	}

	public static void ShowRatingPeriodDialog(RatingPeriodType active, Action<RatingPeriodType> action)
	{
		var data = new PanelData();
		data.Set("active", active);
		data.Set("action", action);
		Open<Gui.Ratings.RatingPeriodDialog>(data);
	}

	public static void ShowRatingTypeDialog(RatingType active, Action<RatingType> action)
	{
		var data = new PanelData();
		data.Set("active", active);
		data.Set("action", action);
		Open<Gui.Ratings.RatingTypeDialog>(data);
	}

	public static void ShowRateUsDialog(string reason)
	{
		var data = new PanelData();
		data.Set(RateUsContent.ReasonKey, reason);
		Open<RateUsDialog>(data);
	}

	public static void LetGetAcquainted()
	{
		Open<LetGetAcquaintedDialog>();
	}

	#endregion

	#region Mail reports

	/// <summary>The blocks ShowMailReport built: the details toggle and the details it shows.</summary>
	public class MailReportResult
	{
		public ReportMailDetails DetailsSwitcher;
		public ReportMailDetailsInformation Details;
	}

	/// <summary>
	/// Fills the scroll with the blocks of a report. A battle report gets a details toggle and its
	/// details, returned to the caller; the others return null.
	/// </summary>
	public static MailReportResult ShowMailReport(DynamicControl scroll, Data.ReportMailData mail)
	{
		scroll.CleanChilds();
		if (mail == null) return null;
		switch (mail.Type)
		{
			case MailType.Battle:
				return ShowBattleReport(scroll, mail);
			case MailType.ReinforceAction:
				scroll.AddChild(new ReportMailShortInfo());
				scroll.AddChild(IoCSetup.Resolve<ReportMailUserReinforce>(mail.Reinforce.Sender, mail.Reinforce.Direction == ReinforceDirection.ToRelocation));
				return null;
			case MailType.ResourceCollection:
				scroll.AddChild(new ReportMailShortInfo());
				scroll.AddChild(new ReportMailResourceGain());
				return null;
			default:
				scroll.AddChild(new ReportMailShortInfo());
				return null;
		}
	}

	private static MailReportResult ShowBattleReport(DynamicControl scroll, Data.ReportMailData mail)
	{
		var battle = mail.Battle;
		var victory = battle.ResultType == BattleResultType.Win;
		scroll.AddChild(new ReportMailImage());
		scroll.AddChild(new ReportMailShortInfo());
		if (battle.Type == BattleMailType.Spy || battle.Type == BattleMailType.SpyDefender)
		{
			scroll.AddChild(new ReportMailSpyUnitsInfoBlock(false, 3));
			return null;
		}
		if (battle.Type == BattleMailType.ResourceCollection)
		{
			scroll.AddChild(new ReportMailResourceGain());
			return null;
		}
		scroll.AddChild(new ReportMailResourceGain());
		scroll.AddChild(new ReportMailUserHero(true, victory));
		scroll.AddChild(new ReportMailUserUnitsBlock(true));
		scroll.AddChild(new ReportMailUserHero(false, !victory));
		scroll.AddChild(new ReportMailUserUnitsBlock(false));
		var result = new MailReportResult
		{
			DetailsSwitcher = new ReportMailDetails(true),
			Details = new ReportMailDetailsInformation(mail)
		};
		scroll.AddChild(result.DetailsSwitcher);
		scroll.AddChild(result.Details);
		return result;
	}

	#endregion
}
