/*
 * Drives the bottom navigation bar of the outdoor map UI. Each button's pressed state, background
 * visibility, title, counters and target objects are held in bindable EZData properties. Click
 * handlers open the matching panel or switch between the city and world views. Init sets the
 * defaults and subscribes to game, view, panel, mail, assault, alliance and building events. Those
 * handlers refresh the button title, reset the press visuals and update the mail and assault
 * badges. Each badge has a one-shot flag that holds its pop animation until the badge can be
 * shown.
 */
using System.Collections.Generic;
using Data;
using UnityEngine;
using Braredex.Vikings.Server.API;

public class BottomPanel : OutdoorMapControl
{
	/// <summary>
	/// GetHidePosition places the hidden panel 20 units further down than this height, at y = -190.
	/// </summary>
	public const int panelHeight = 170;

	/// <summary>
	/// Set when the unread mail total rises. It is cleared only after the animation actually plays,
	/// so it stays pending while the badge is hidden. It is rechecked on panel and fullscreen
	/// changes.
	/// </summary>
	private bool _shouldPlayMailCountAnim;
	/// <summary>
	/// Pending assault animation. It is set whenever JoinCount is positive and cleared only once
	/// the animation plays.
	/// </summary>
	private bool _shouldPlayAssaultCountAnim;

	#region Properties

	/// <summary>
	/// Every property below follows this pattern. The readonly field fixes the EZData.Property
	/// instance exposed for binding, and the plain accessor reads and writes that instance's value.
	/// </summary>
	private readonly EZData.Property<bool> _privateIsCityProperty = new EZData.Property<bool>();
	public EZData.Property<bool> IsCityProperty { get { return _privateIsCityProperty; }  }
	public bool IsCity
	{
		get { return IsCityProperty.GetValue();  }
		set { IsCityProperty.SetValue(value);  }
	}

	/// <summary>
	/// The BackIsVisible flags always hold the opposite of the matching PressIndicator. They are
	/// false while the button is held and true after release.
	/// </summary>
	private readonly EZData.Property<bool> _privateCityWorldBtnBackIsVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> CityWorldBtnBackIsVisibleProperty { get { return _privateCityWorldBtnBackIsVisibleProperty; }  }
	public bool CityWorldBtnBackIsVisible
	{
		get { return CityWorldBtnBackIsVisibleProperty.GetValue();  }
		set { CityWorldBtnBackIsVisibleProperty.SetValue(value);  }
	}

	private readonly EZData.Property<bool> _privateItemsBtnBackIsVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> ItemsBtnBackIsVisibleProperty { get { return _privateItemsBtnBackIsVisibleProperty; }  }
	public bool ItemsBtnBackIsVisible
	{
		get { return ItemsBtnBackIsVisibleProperty.GetValue();  }
		set { ItemsBtnBackIsVisibleProperty.SetValue(value);  }
	}

	private readonly EZData.Property<bool> _privateMailBtnBackIsVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> MailBtnBackIsVisibleProperty { get { return _privateMailBtnBackIsVisibleProperty; }  }
	public bool MailBtnBackIsVisible
	{
		get { return MailBtnBackIsVisibleProperty.GetValue();  }
		set { MailBtnBackIsVisibleProperty.SetValue(value);  }
	}

	private readonly EZData.Property<bool> _privateTrainBtnBackIsVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> TrainBtnBackIsVisibleProperty { get { return _privateTrainBtnBackIsVisibleProperty; }  }
	public bool TrainBtnBackIsVisible
	{
		get { return TrainBtnBackIsVisibleProperty.GetValue();  }
		set { TrainBtnBackIsVisibleProperty.SetValue(value);  }
	}

	private readonly EZData.Property<bool> _privateAllianceBtnBackIsVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> AllianceBtnBackIsVisibleProperty { get { return _privateAllianceBtnBackIsVisibleProperty; }  }
	public bool AllianceBtnBackIsVisible
	{
		get { return AllianceBtnBackIsVisibleProperty.GetValue();  }
		set { AllianceBtnBackIsVisibleProperty.SetValue(value);  }
	}

	private readonly EZData.Property<bool> _privateMoreBtnBackIsVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> MoreBtnBackIsVisibleProperty { get { return _privateMoreBtnBackIsVisibleProperty; }  }
	public bool MoreBtnBackIsVisible
	{
		get { return MoreBtnBackIsVisibleProperty.GetValue();  }
		set { MoreBtnBackIsVisibleProperty.SetValue(value);  }
	}

	/// <summary>
	/// The leaderboard button has a press indicator but no background flag, so its Pressed and
	/// PressedEnd toggle only this value.
	/// </summary>
	private readonly EZData.Property<bool> _privateLeaderboardBtnPressIndicatorProperty = new EZData.Property<bool>();
	public EZData.Property<bool> LeaderboardBtnPressIndicatorProperty { get { return _privateLeaderboardBtnPressIndicatorProperty; }  }
	public bool LeaderboardBtnPressIndicator
	{
		get { return LeaderboardBtnPressIndicatorProperty.GetValue();  }
		set { LeaderboardBtnPressIndicatorProperty.SetValue(value);  }
	}

	private readonly EZData.Property<bool> _privateCityWorldBtnPressIndicatorProperty = new EZData.Property<bool>();
	public EZData.Property<bool> CityWorldBtnPressIndicatorProperty { get { return _privateCityWorldBtnPressIndicatorProperty; }  }
	public bool CityWorldBtnPressIndicator
	{
		get { return CityWorldBtnPressIndicatorProperty.GetValue();  }
		set { CityWorldBtnPressIndicatorProperty.SetValue(value);  }
	}

	private readonly EZData.Property<bool> _privateItemsBtnPressIndicatorProperty = new EZData.Property<bool>();
	public EZData.Property<bool> ItemsBtnPressIndicatorProperty { get { return _privateItemsBtnPressIndicatorProperty; }  }
	public bool ItemsBtnPressIndicator
	{
		get { return ItemsBtnPressIndicatorProperty.GetValue();  }
		set { ItemsBtnPressIndicatorProperty.SetValue(value);  }
	}

	private readonly EZData.Property<bool> _privateMailBtnPressIndicatorProperty = new EZData.Property<bool>();
	public EZData.Property<bool> MailBtnPressIndicatorProperty { get { return _privateMailBtnPressIndicatorProperty; }  }
	public bool MailBtnPressIndicator
	{
		get { return MailBtnPressIndicatorProperty.GetValue();  }
		set { MailBtnPressIndicatorProperty.SetValue(value);  }
	}

	private readonly EZData.Property<bool> _privateTrainBtnPressIndicatorProperty = new EZData.Property<bool>();
	public EZData.Property<bool> TrainBtnPressIndicatorProperty { get { return _privateTrainBtnPressIndicatorProperty; }  }
	public bool TrainBtnPressIndicator
	{
		get { return TrainBtnPressIndicatorProperty.GetValue();  }
		set { TrainBtnPressIndicatorProperty.SetValue(value);  }
	}

	private readonly EZData.Property<bool> _privateAllianceBtnPressIndicatorProperty = new EZData.Property<bool>();
	public EZData.Property<bool> AllianceBtnPressIndicatorProperty { get { return _privateAllianceBtnPressIndicatorProperty; }  }
	public bool AllianceBtnPressIndicator
	{
		get { return AllianceBtnPressIndicatorProperty.GetValue();  }
		set { AllianceBtnPressIndicatorProperty.SetValue(value);  }
	}

	private readonly EZData.Property<bool> _privateMoreBtnPressIndicatorProperty = new EZData.Property<bool>();
	public EZData.Property<bool> MoreBtnPressIndicatorProperty { get { return _privateMoreBtnPressIndicatorProperty; }  }
	public bool MoreBtnPressIndicator
	{
		get { return MoreBtnPressIndicatorProperty.GetValue();  }
		set { MoreBtnPressIndicatorProperty.SetValue(value);  }
	}

	/// <summary>
	/// Filled by UpdateButtons with the name of the view the button switches to, not the current
	/// one.
	/// </summary>
	private readonly EZData.Property<string> _privateCityWorldBtnTitleProperty = new EZData.Property<string>();
	public EZData.Property<string> CityWorldBtnTitleProperty { get { return _privateCityWorldBtnTitleProperty; }  }
	public string CityWorldBtnTitle
	{
		get { return CityWorldBtnTitleProperty.GetValue();  }
		set { CityWorldBtnTitleProperty.SetValue(value);  }
	}

	private readonly EZData.Property<GameObject> _privateCityWorldBtnGameObjectProperty = new EZData.Property<GameObject>();
	public EZData.Property<GameObject> CityWorldBtnGameObjectProperty { get { return _privateCityWorldBtnGameObjectProperty; }  }
	public GameObject CityWorldBtnGameObject
	{
		get { return CityWorldBtnGameObjectProperty.GetValue();  }
		set { CityWorldBtnGameObjectProperty.SetValue(value);  }
	}

	/// <summary>
	/// The last unread total that was shown. CounterChangedHandler compares the new total against
	/// it before overwriting it.
	/// </summary>
	private readonly EZData.Property<int> _privateMailsCountProperty = new EZData.Property<int>();
	public EZData.Property<int> MailsCountProperty { get { return _privateMailsCountProperty; }  }
	public int MailsCount
	{
		get { return MailsCountProperty.GetValue();  }
		set { MailsCountProperty.SetValue(value);  }
	}

	/// <summary>
	/// A copy of the user's assault JoinCount. AllianceChangedHandler forces it to 0 when the
	/// alliance is removed.
	/// </summary>
	private readonly EZData.Property<int> _privateAssaultCountProperty = new EZData.Property<int>();
	public EZData.Property<int> AssaultCountProperty { get { return _privateAssaultCountProperty; }  }
	public int AssaultCount
	{
		get { return AssaultCountProperty.GetValue();  }
		set { AssaultCountProperty.SetValue(value);  }
	}

	/// <summary>
	/// Target object for Helper.PlayAnimation when the mail badge pops.
	/// </summary>
	private readonly EZData.Property<GameObject> _privateMailsCountGameObjectProperty = new EZData.Property<GameObject>();
	public EZData.Property<GameObject> MailsCountGameObjectProperty { get { return _privateMailsCountGameObjectProperty; }  }
	public GameObject MailsCountGameObject
	{
		get { return MailsCountGameObjectProperty.GetValue();  }
		set { MailsCountGameObjectProperty.SetValue(value);  }
	}

	private readonly EZData.Property<GameObject> _privateAssaultCountGameObjectProperty = new EZData.Property<GameObject>();
	public EZData.Property<GameObject> AssaultCountGameObjectProperty { get { return _privateAssaultCountGameObjectProperty; }  }
	public GameObject AssaultCountGameObject
	{
		get { return AssaultCountGameObjectProperty.GetValue();  }
		set { AssaultCountGameObjectProperty.SetValue(value);  }
	}

	private readonly EZData.Property<GameObject> _privateMailsButtonGameObjectProperty = new EZData.Property<GameObject>();
	public EZData.Property<GameObject> MailsButtonGameObjectProperty { get { return _privateMailsButtonGameObjectProperty; }  }
	public GameObject MailsButtonGameObject
	{
		get { return MailsButtonGameObjectProperty.GetValue();  }
		set { MailsButtonGameObjectProperty.SetValue(value);  }
	}

	private readonly EZData.Property<GameObject> _privateMailsButtonBackgroundGameObjectProperty = new EZData.Property<GameObject>();
	public EZData.Property<GameObject> MailsButtonBackgroundGameObjectProperty { get { return _privateMailsButtonBackgroundGameObjectProperty; }  }
	public GameObject MailsButtonBackgroundGameObject
	{
		get { return MailsButtonBackgroundGameObjectProperty.GetValue();  }
		set { MailsButtonBackgroundGameObjectProperty.SetValue(value);  }
	}

	private readonly EZData.Property<GameObject> _privateTutorialRectMailButtonGameObjectProperty = new EZData.Property<GameObject>();
	public EZData.Property<GameObject> TutorialRectMailButtonGameObjectProperty { get { return _privateTutorialRectMailButtonGameObjectProperty; }  }
	public GameObject TutorialRectMailButtonGameObject
	{
		get { return TutorialRectMailButtonGameObjectProperty.GetValue();  }
		set { TutorialRectMailButtonGameObjectProperty.SetValue(value);  }
	}

	private readonly EZData.Property<GameObject> _privateTutorialRectMapButtonGameObjectProperty = new EZData.Property<GameObject>();
	public EZData.Property<GameObject> TutorialRectMapButtonGameObjectProperty { get { return _privateTutorialRectMapButtonGameObjectProperty; }  }
	public GameObject TutorialRectMapButtonGameObject
	{
		get { return TutorialRectMapButtonGameObjectProperty.GetValue();  }
		set { TutorialRectMapButtonGameObjectProperty.SetValue(value);  }
	}

	#endregion
	#region Model

	/// <summary>
	/// Every click handler except city/world ignores taps while the upper panel is fullscreen.
	/// </summary>
	public void LeaderboardBtnClicked()
	{
		if (Ngui.gui.UpPanel.IsFullscreen)
		{
			return;
		}

		PanelManager.ShowRatings();
	}

	/// <summary>
	/// This handler is guarded by PanelManager's IsPanelOpening instead of the fullscreen check. It
	/// does not change IsCity itself. ViewChangedHandler updates IsCity once the view switch
	/// reports back.
	/// </summary>
	public void CityWorldBtnClicked()
	{
		if (PanelManager.Instance.IsPanelOpening)
		{
			return;
		}

		if (IsCity)
		{
			OpenWorld();
		}
		else
		{
			OpenCity();
		}
	}

	public void ItemsBtnClicked()
	{
		if (Ngui.gui.UpPanel.IsFullscreen)
		{
			return;
		}

		PanelManager.OpenItemShop(Braredex.Vikings.Server.API.Dictionary.ItemType.None);
	}
	
	public void MailBtnClicked()
	{
		if (Ngui.gui.UpPanel.IsFullscreen) return;

		PanelManager.OpenMails();
		// The sound plays only when the fullscreen guard let the panel open.
		SoundManager.Instance.PlaySoundByName("mail");
	}
	
	public void TrainBtnClicked()
	{
		if (Ngui.gui.UpPanel.IsFullscreen) return;

		// Looks up the Barracks in the user's current city. If the city has none, the tap does
		// nothing.
		var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Barracks, CoreBase.Game.User.CurrentCityId);
		if (building != null)
		{
			PanelManager.OpenBuildingPanel(building);
		}
	}
	
	public void AllianceBtnClicked()
	{
		if (Ngui.gui.UpPanel.IsFullscreen) return;

		PanelManager.Instance.OpenPanel(typeof(AlliancePanel));
		SoundManager.Instance.PlaySoundByName("bottom_menu_clan_tap");
	}
	
	public void MoreBtnClicked()
	{
		if (Ngui.gui.UpPanel.IsFullscreen) return;

		PanelManager.ShowMainMenu();
		SoundManager.Instance.PlaySoundByName("more");
	}

	/// <summary>
	/// Each Pressed/PressedEnd pair toggles that button's indicator and its background flag in
	/// opposite directions. TurnOffBottomButtonsAnimation calls every PressedEnd to clear stuck
	/// presses.
	/// </summary>
	public void LeaderboardBtnPressed()
	{
		LeaderboardBtnPressIndicator = true;
	}

	public void LeaderboardBtnPressedEnd()
	{
		LeaderboardBtnPressIndicator = false;
	}

	public void CityWorldBtnPressed()
	{
		CityWorldBtnPressIndicator = true;
		CityWorldBtnBackIsVisible = false;
	}

	public void CityWorldBtnPressedEnd()
	{
		CityWorldBtnPressIndicator = false;
		CityWorldBtnBackIsVisible = true;
	}

	public void ItemsBtnPressed()
	{
		ItemsBtnPressIndicator = true;
		ItemsBtnBackIsVisible = false;
	}

	public void ItemsBtnPressedEnd()
	{
		ItemsBtnPressIndicator = false;
		ItemsBtnBackIsVisible = true;
	}

	public void MailBtnPressed()
	{
		MailBtnPressIndicator = true;
		MailBtnBackIsVisible = false;
	}

	public void MailBtnPressedEnd()
	{
		MailBtnPressIndicator = false;
		MailBtnBackIsVisible = true;
	}

	public void TrainBtnPressed()
	{
		TrainBtnPressIndicator = true;
		TrainBtnBackIsVisible = false;
	}

	public void TrainBtnPressedEnd()
	{
		TrainBtnPressIndicator = false;
		TrainBtnBackIsVisible = true;
	}

	public void AllianceBtnPressed()
	{
		AllianceBtnPressIndicator = true;
		AllianceBtnBackIsVisible = false;
	}

	public void AllianceBtnPressedEnd()
	{
		AllianceBtnPressIndicator = false;
		AllianceBtnBackIsVisible = true;
	}

	public void MoreBtnPressed()
	{
		MoreBtnPressIndicator = true;
		MoreBtnBackIsVisible = false;
	}

	public void MoreBtnPressedEnd()
	{
		MoreBtnPressIndicator = false;
		MoreBtnBackIsVisible = true;
	}

	/// <summary>
	/// All five conditions must hold for the mail badge to animate. The panel must be visible, no
	/// load screen shown, the scene visible, and no input-blocker spot or tutorial dialog up. Any
	/// one of them failing keeps the animation pending.
	/// </summary>
	private bool IsMailsCountVisible
	{
		get
		{
			return Visible
				&& !Ngui.gui.LoadScreenPanel.Visible
				&& PanelManager.Instance.IsSceneVisible
				&& !Ngui.gui.InputBlockerPanel.SpotVisible
				&& !Ngui.gui.InputBlockerPanel.TutorialDialogVisible;
		}
	}

	#endregion

	/// <summary>
	/// base.Init runs first. The panel then starts in city mode with both counters at 0 and every
	/// button background shown, and subscribes to the events that drive updates. Visible is set
	/// last, after all state is in place.
	/// </summary>
	public override void Init()
	{
		base.Init();

		IsCity = true;
		UpdateButtons();

		MailsCount = 0;
		AssaultCount = 0;

		// Chained assignment: all three background flags become true.
		TrainBtnBackIsVisible = AllianceBtnBackIsVisible = MoreBtnBackIsVisible = true;

		CityWorldBtnBackIsVisible = ItemsBtnBackIsVisible = MailBtnBackIsVisible = true;

		CoreBase.Game.GameStopped += GameStoppedHandler;
		ViewSwitcher.Instance.Changed += ViewChangedHandler;
		PanelManager.Instance.PanelClosed += PanelChangeHandler;
		PanelManager.Instance.PanelOpened += PanelChangeHandler;
		PanelManager.Instance.OutdoorFullscreenChanged += OutdoorFullscreenChangedHandler;
		CoreBase.Game.MailManager.CounterChanged += CounterChangedHandler;
		CoreBase.Game.AssaultManager.AssaultCountUpdate += AssaultCountUpdateHandler;
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
		// Building changes, queue changes and destroy changes all route to the same handler, which
		// recomputes the assault badge.
		CoreBase.Game.BuildingManager.Changed += BuildingChangeHandler;
		CoreBase.Game.BuildingManager.QueueChanged += BuildingChangeHandler;
		CoreBase.Game.BuildingManager.DestroyChanged += BuildingChangeHandler;

		Visible = true;
	}

	/// <summary>
	/// The update type, id and list arguments are ignored. Any building event only re-reads the
	/// user's assault count.
	/// </summary>
	private void BuildingChangeHandler(UpdateTypes v1, int v2, List<string> v3)
	{
		AssaultCountUpdateHandler();
	}

	protected override void LanguageChanged()
	{
		UpdateButtons();
	}

	/// <summary>
	/// Stops running tweens and returns to city mode. The button title then reads the world-map
	/// label again.
	/// </summary>
	private void GameStoppedHandler()
	{
		CleanTween();
		IsCity = true;
		UpdateButtons();
	}

	/// <summary>
	/// IsCity is true only when the current view type is City. The title is refreshed and every
	/// button's press visuals are reset.
	/// </summary>
	public void ViewChangedHandler()
	{
		IsCity = (ViewSwitcher.Instance.CurrentViewType == GUILocationType.City);
		UpdateButtons();
		TurnOffBottomButtonsAnimation();
	}

	/// <summary>
	/// With IsCity true the title is Language.BottomPanel.Map. With IsCity false it is
	/// Language.BottomPanel.City.
	/// </summary>
	private void UpdateButtons()
	{
		CityWorldBtnTitle = IsCity ? Language.BottomPanel.Map : Language.BottomPanel.City;
	}

	private void OpenCity()
	{
		if (!CoreBase.Game.IsStarted) return;

		CoreBase.GuiManager.ChangeLocation(GUILocationType.City);
	}

	/// <summary>
	/// The world view's target point is set to the user's current city before the location changes.
	/// This step requires a non-null User, which OpenCity does not check.
	/// </summary>
	private void OpenWorld()
	{
		if (!CoreBase.Game.IsStarted || CoreBase.Game.User == null) return;

		KingdomView_v2.Instance.TargetLocationPoint = CoreBase.Game.User.CurrentCity.Point;
		CoreBase.GuiManager.ChangeLocation(GUILocationType.World);
	}

	protected override Vector3 GetHidePosition()
	{
		// With panelHeight 170 this gives (0, -190, 0).
		return new Vector3(0, -BottomPanel.panelHeight - 20, 0);
	}

	/// <summary>
	/// Called for both panel open and panel close. Either can change IsSceneVisible, so the
	/// deferred mail animation is retried and the press visuals are cleared.
	/// </summary>
	private void PanelChangeHandler(DynamicControl v)
	{
		TryPlayMailsCountAnimation();
		TurnOffBottomButtonsAnimation();
	}

	private void OutdoorFullscreenChangedHandler(bool isFullscreen, bool forced)
	{
		TryPlayMailsCountAnimation();
	}


	/// <summary>
	/// The argument is ignored. The total is the sum of Unread over every entry in the user's
	/// MailCounters. Example: shown 2 and new total 5 sets the flag. A new total of 0 never sets
	/// it. An already pending flag is never cleared here, even if the total then drops.
	/// </summary>
	private void CounterChangedHandler(MailCounterData v)
	{
		var count = 0;
		foreach (var m in CoreBase.Game.User.MailCounters)
		{
			count += m.Value.Unread;
		}
		
		if (!_shouldPlayMailCountAnim)
		{
			_shouldPlayMailCountAnim = count > MailsCount && count > 0;
		}
		// The animation is tried before MailsCount takes the new value. The next call compares
		// against the value shown before this update.
		TryPlayMailsCountAnimation();
		MailsCount = count;
	}

	/// <summary>
	/// Plays at most once per pending flag, and only while IsMailsCountVisible holds. Otherwise the
	/// flag waits for the next panel, fullscreen or counter event.
	/// </summary>
	private void TryPlayMailsCountAnimation()
	{
		if (_shouldPlayMailCountAnim && IsMailsCountVisible)
		{
			Helper.PlayAnimation(MailsCountGameObject);
			_shouldPlayMailCountAnim = false;
		}
	}

	/// <summary>
	/// If the user has no AssaultCount, nothing changes, including the current badge value. The
	/// flag is raised for any positive JoinCount, not only an increase.
	/// </summary>
	private void AssaultCountUpdateHandler()
	{
		if (CoreBase.Game.User.AssaultCount == null) return;

		if (!_shouldPlayAssaultCountAnim)
		{
			_shouldPlayAssaultCountAnim = CoreBase.Game.User.AssaultCount.JoinCount > 0;
		}
		// TryPlayAssaultCountAnimation sees the badge value from before this update. Going from 0
		// to 3 sets the flag but plays nothing. The animation waits for a later update that finds
		// AssaultCount nonzero.
		TryPlayAssaultCountAnimation();
		AssaultCount = CoreBase.Game.User.AssaultCount.JoinCount;
	}

	/// <summary>
	/// Unlike the mail badge, this badge is gated only on a nonzero shown count, not on screen
	/// visibility.
	/// </summary>
	private void TryPlayAssaultCountAnimation()
	{
		if (_shouldPlayAssaultCountAnim && AssaultCount != 0)
		{
			Helper.PlayAnimation(AssaultCountGameObject);
			_shouldPlayAssaultCountAnim = false;
		}
	}

	private void AllianceChangedHandler(UpdateTypes v)
	{
		// Only a Remove update clears the badge, and a pending assault animation flag is left as
		// it is.
		if (v == UpdateTypes.Remove)
		{
			AssaultCount = 0;
		}
	}

	/// <summary>
	/// Calls all seven PressedEnd methods. Every indicator ends up false and every background flag
	/// true.
	/// </summary>
	private void TurnOffBottomButtonsAnimation()
	{
		CityWorldBtnPressedEnd();
		ItemsBtnPressedEnd();
		MailBtnPressedEnd();
		TrainBtnPressedEnd();
		AllianceBtnPressedEnd();
		MoreBtnPressedEnd();
		LeaderboardBtnPressedEnd();
	}
}
