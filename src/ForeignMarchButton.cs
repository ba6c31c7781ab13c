/*
 * Drives an outdoor map button that reports foreign marches heading to the player, plus a pulsing
 * screen-edge warning while attacks approach. Game start subscribes to march, building, city,
 * panel, view and alliance events, and game stop removes the same subscriptions. Each handler
 * re-runs some of UpdateData, UpdateButton and UpdateScreenWarning, in that order, so the last two
 * read fresh counts and the chosen march. Two cached watchtower flags gate the whole display and
 * the attack timer. A coroutine started in Init refreshes the remaining time every frame and
 * animates the warning frame's size and alpha.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API;
using EZData;

public class ForeignMarchButton : OutdoorMapControl
{
	
	/// <summary>
	/// Pairs the warning frame's top offset and height, so FrameUpdateCoroutine can push position
	/// and height only when one of them changes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	private struct ScreenParam
	{
		/// <summary>
		/// Chaining to this() zero-initialises the struct first, which lets the constructor assign
		/// through the auto-property setters.
		/// </summary>
		public ScreenParam(int offset, int height) : this()
		{
			Offset = offset;
			Height = height;
		}

		public int Offset { get; private set; }
		
		public int Height { get; private set; }

		public override string ToString()
		{
			return string.Format("Offset={0}, Height={1}", Offset, Height);
		}
	}

	/// <summary>
	/// Command center view, looked up lazily by the ScreenWarningVisible setter and kept for later
	/// calls to toggle its pin effect.
	/// </summary>
	private BuildingView _buildingView;
	
	/// <summary>
	/// March shown on the button, chosen by UpdateData; null when no counted march remains.
	/// </summary>
	private ForeignMarchData _march;

	/// <summary>
	/// True when UpdateData counted at least one attack-type march; selects the red attack style
	/// and allows the screen warning.
	/// </summary>
	private bool _isAttack;

	private int _attackCount;

	private int _nonAttackCount;

	/// <summary>
	/// True when a watchtower exists at level 0 or above; recomputed on game start and on building
	/// changes.
	/// </summary>
	private bool _canShowMarch;
	
	/// <summary>
	/// True when the watchtower is at least level 5; allows the countdown to show for attacks.
	/// </summary>
	private bool _canShowTime;

	
	#region Properties

	private readonly Property<string> _privateBackSpriteProperty = new Property<string>();

	public Property<string> BackSpriteProperty
	{
		get { return _privateBackSpriteProperty; }
	}

	public string BackSprite
	{
		get { return BackSpriteProperty.GetValue(); }
		set { BackSpriteProperty.SetValue(value); }
	}

	private readonly Property<string> _privateTextBackSpriteProperty = new Property<string>();

	public Property<string> TextBackSpriteProperty
	{
		get { return _privateTextBackSpriteProperty; }
	}

	public string TextBackSprite
	{
		get { return TextBackSpriteProperty.GetValue(); }
		set { TextBackSpriteProperty.SetValue(value); }
	}

	private readonly Property<int> _privateCountProperty = new Property<int>();

	public Property<int> CountProperty
	{
		get { return _privateCountProperty; }
	}

	public int Count
	{
		get { return CountProperty.GetValue(); }
		set { CountProperty.SetValue(value); }
	}

	private readonly Property<string> _privateTimeProperty = new Property<string>();

	public Property<string> TimeProperty
	{
		get { return _privateTimeProperty; }
	}

	public string Time
	{
		get { return TimeProperty.GetValue(); }
		set { TimeProperty.SetValue(value); }
	}

	private readonly Property<string> _privateImageSpriteProperty = new Property<string>();

	public Property<string> ImageSpriteProperty
	{
		get { return _privateImageSpriteProperty; }
	}

	public string ImageSprite
	{
		get { return ImageSpriteProperty.GetValue(); }
		set { ImageSpriteProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateClickEffectVisibleProperty = new Property<bool>();

	public Property<bool> ClickEffectVisibleProperty
	{
		get { return _privateClickEffectVisibleProperty; }
	}

	public bool ClickEffectVisible
	{
		get { return ClickEffectVisibleProperty.GetValue(); }
		set { ClickEffectVisibleProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateTimeVisibleProperty = new Property<bool>();

	public Property<bool> TimeVisibleProperty
	{
		get { return _privateTimeVisibleProperty; }
	}

	public bool TimeVisible
	{
		get { return TimeVisibleProperty.GetValue(); }
		set { TimeVisibleProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateShowReinforceProperty = new Property<bool>();

	public Property<bool> ShowReinforceProperty
	{
		get { return _privateShowReinforceProperty; }
	}

	public bool ShowReinforce
	{
		get { return ShowReinforceProperty.GetValue(); }
		set { ShowReinforceProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateAttackShowProperty = new Property<bool>();

	public Property<bool> AttackShowProperty
	{
		get { return _privateAttackShowProperty; }
	}

	public bool AttackShow
	{
		get { return AttackShowProperty.GetValue(); }
		set { AttackShowProperty.SetValue(value); }
	}

	/// <summary>
	/// Does nothing when the player has no command center.
	/// </summary>
	public void Click()
	{
		BuildingData buildingData = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.CommandCenter);
		if (buildingData == null)
		{
			return;
		}
		PanelManager.OpenBuildingPanel(buildingData, 2);
	}

	public void ClickStart()
	{
		ClickEffectVisible = true;
	}

	public void ClickEnd()
	{
		ClickEffectVisible = false;
	}

	private readonly Property<bool> _privateScreenWarningVisibleProperty = new Property<bool>();

	public Property<bool> ScreenWarningVisibleProperty
	{
		get { return _privateScreenWarningVisibleProperty; }
	}

	public bool ScreenWarningVisible
	{
		get { return ScreenWarningVisibleProperty.GetValue(); }
		// The value is stored first, so it is kept even when the command center or its view is
		// missing and the method returns early.
		set
		{
			ScreenWarningVisibleProperty.SetValue(value);
			if (_buildingView == null)
			{
				BuildingData building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.CommandCenter);
				if (building == null)
				{
					return;
				}
				_buildingView = CityView_v2.Instance.GetBuildingViewByKey(building.Key);
				if (_buildingView == null)
				{
					return;
				}
			}
			// Removing before a possible re-add keeps at most one subscription, however many times
			// the flag is set before the building loads.
			_buildingView.BuildingLoaded -= BuildingLoadedHandler;
			if (_buildingView.IsLoaded)
			{
				BuildingLoadedHandler(_buildingView);
			}
			else
			{
				_buildingView.BuildingLoaded += BuildingLoadedHandler;
			}
		}
	}
	
	/// <summary>
	/// Reads the current ScreenWarningVisible rather than the value at subscription time, so the
	/// latest setting wins when loading finishes, and unsubscribes so it runs once.
	/// </summary>
	private void BuildingLoadedHandler(BuildingView view)
	{
		_buildingView.BuildingLoaded -= BuildingLoadedHandler;
		_buildingView.EnablePinnEffect(ScreenWarningVisible);
	}

	private readonly Property<int> _privateScreenHeightProperty = new Property<int>();

	public Property<int> ScreenHeightProperty
	{
		get { return _privateScreenHeightProperty; }
	}

	public int ScreenHeight
	{
		get { return ScreenHeightProperty.GetValue(); }
		set { ScreenHeightProperty.SetValue(value); }
	}

	private readonly Property<Color> _privateScreenWarningColorProperty = new Property<Color>();

	public Property<Color> ScreenWarningColorProperty
	{
		get { return _privateScreenWarningColorProperty; }
	}

	public Color ScreenWarningColor
	{
		get { return ScreenWarningColorProperty.GetValue(); }
		set { ScreenWarningColorProperty.SetValue(value); }
	}

	private readonly Property<Vector3> _privateScreenPositionProperty = new Property<Vector3>();
	
	public Property<Vector3> ScreenPositionProperty
	{
		get { return _privateScreenPositionProperty; }
	}

	public Vector3 ScreenPosition
	{
		get { return ScreenPositionProperty.GetValue(); }
		set { ScreenPositionProperty.SetValue(value); }
	}
	
	#endregion
	
	
	public override void Init()
	{
		base.Init ();
		Ngui.Instance.StartCoroutine(FrameUpdateCoroutine());
		CoreBase.Game.GameStarted += GameStartedHandler;
		CoreBase.Game.GameStopped += GameStoppedHandler;
	}

	protected override Vector3 GetHidePosition()
	{
		return new Vector3(-140, -170, 0);
	}

	protected override Vector3 GetShowPosition()
	{
		return new Vector3(-140, 0, 0);
	}

	private void GameStartedHandler()
	{
		CoreBase.Game.MarchManager.ForeignMarchChanged += ForeignMarchChangedHandler;
		CoreBase.Game.BuildingManager.Changed += BuildingChangedHandler;
		CoreBase.Game.CityManager.CityChanged += CityChangedHandler;
		PanelManager.Instance.PanelOpened += PanelChangedHandler;
		PanelManager.Instance.PanelClosed += PanelChangedHandler;
		ViewSwitcher.Instance.Changed += ViewChangedHandler;
		PanelManager.Instance.OutdoorFullscreenChanged += OutdoorFullscreenChangedHandler;
		CoreBase.Game.AllianceManager.AllianceChanged += HandleAllianceChanged;
		CoreBase.Game.AllianceManager.AllianceMemberRemoved += HandleAllianceMemberRemoved;

		// A level 0 check only needs a watchtower to exist, while level 5 also unlocks the attack
		// countdown.
		_canShowMarch = CanShowForeignMarchValue(0);
		_canShowTime = CanShowForeignMarchValue(5);
		
		UpdateData();
		UpdateButton();
		UpdateScreenWarning();
	}

	private void GameStoppedHandler()
	{
		CoreBase.Game.MarchManager.ForeignMarchChanged -= ForeignMarchChangedHandler;
		CoreBase.Game.BuildingManager.Changed -= BuildingChangedHandler;
		CoreBase.Game.CityManager.CityChanged -= CityChangedHandler;
		PanelManager.Instance.PanelOpened -= PanelChangedHandler;
		PanelManager.Instance.PanelClosed -= PanelChangedHandler;
		ViewSwitcher.Instance.Changed -= ViewChangedHandler;
		PanelManager.Instance.OutdoorFullscreenChanged -= OutdoorFullscreenChangedHandler;
		CoreBase.Game.AllianceManager.AllianceChanged -= HandleAllianceChanged;
		CoreBase.Game.AllianceManager.AllianceMemberRemoved -= HandleAllianceMemberRemoved;
	}

	private void ForeignMarchChangedHandler(UpdateTypes type, System.Collections.Generic.List<string> list)
	{
		UpdateData();
		UpdateButton();
		UpdateScreenWarning();
	}

	private void CityChangedHandler(Int32 cityId)
	{
		UpdateData();
		UpdateButton();
		UpdateScreenWarning();
	}

	private void PanelChangedHandler(DynamicControl v)
	{
		UpdateButton();
		UpdateScreenWarning();
	}

	private void ViewChangedHandler()
	{
		UpdateButton();
	}

	private void OutdoorFullscreenChangedHandler(Boolean isFullscreen, Boolean forced)
	{
	}

	/// <summary>
	/// A building change can alter the watchtower level, so both flags are recomputed; the march
	/// list is unchanged, so UpdateData is skipped.
	/// </summary>
	private void BuildingChangedHandler(UpdateTypes v1, Int32 v2, System.Collections.Generic.List<string> v3)
	{
		_canShowMarch = CanShowForeignMarchValue(0);
		_canShowTime = CanShowForeignMarchValue(5);
		
		UpdateButton();
		UpdateScreenWarning();
	}

	/// <summary>
	/// Walks the sorted foreign marches, counting attack and None marches as attacks and support
	/// and resource marches as non-attacks, and keeps the first of each kind. The shown march
	/// prefers attack, then support, then resource. Example: Support, Resource, Attack, Attack
	/// gives 2 attacks, 2 non-attacks, _isAttack true and _march set to the first Attack.
	/// </summary>
	private void UpdateData()
	{
		var marches = DataHelper.GetSortedForeignMarches(0);
		_attackCount = 0;
		_nonAttackCount = 0;
		ForeignMarchData firstAttackMarch = null;
		ForeignMarchData firstSupportMarch = null;
		ForeignMarchData firstResourceMarch = null;
		for (int i = 0; i < marches.Count; i++)
		{
			var march = marches[i].Value;
			if (march.Type == MarchType.Scout)
			{
				continue;
			}
			// Marches whose remaining time is below float.Epsilon are skipped, so a march that has
			// run out of time is neither counted nor shown.
			if(march.RemainingTime < float.Epsilon)
			{
				continue;
			}
			switch (march.Type)
			{
				case MarchType.Attack: 
				case MarchType.None:
					_attackCount++;
					if (firstAttackMarch == null)
					{
						firstAttackMarch = march;
					}
					break;
				case MarchType.Support: 
					_nonAttackCount++;
					if (firstSupportMarch == null)
					{
						firstSupportMarch = march;
					}
					break;
				case MarchType.Resource: 
					_nonAttackCount++;
					if (firstResourceMarch == null)
					{
						firstResourceMarch = march;
					}
					break;
			}
		}
		_isAttack = _attackCount > 0;
		if (firstAttackMarch != null)
		{
			_march = firstAttackMarch;
		}
		else if (firstSupportMarch != null)
		{
			_march = firstSupportMarch;
		}
		else
		{
			_march = firstResourceMarch;
		}
	}

	/// <summary>
	/// The button needs a visible scene, the city view unless an attack march exists, a march that
	/// IsForeignMarchComeToMe accepts, and a watchtower. It is then hidden when there is no march
	/// or the attack belongs to the user's alliance.
	/// </summary>
	private void UpdateButton()
	{
		bool buttonIsVisible = PanelManager.Instance.IsSceneVisible;
		buttonIsVisible &= ViewSwitcher.Instance.CurrentViewType == GUILocationType.City || (_isAttack && _march != null);
		buttonIsVisible &= DataHelper.IsForeignMarchComeToMe(_march);
		if (!buttonIsVisible || !_canShowMarch)
		{
			Visible = false;
			// The common GUI refreshes its right-bottom buttons on every path after Visible is
			// set, including the early return.
			Ngui.gui.Common.UpdateRightBottomButtons();
			return;
		}
		Visible = _march != null && (!_isAttack || !DataHelper.IsUserAllianceMarch(_march));
		Ngui.gui.Common.UpdateRightBottomButtons();
		if (!Visible)
		{
			return;
		}
		if (_isAttack)
		{
			// In attack mode only attacks are counted, even when support or resource marches also
			// exist.
			Count = _attackCount;
			string sprite = "red_icon";
			TextBackSprite = sprite;
			BackSprite = sprite;
			ImageSprite = "attack";
			ShowReinforce = false;
		}
		else
		{
			Count = _nonAttackCount;
			string sprite = "green_icon";
			TextBackSprite = sprite;
			BackSprite = sprite;
			// Only support marches show the reinforce marker; resource marches get the resources
			// image.
			ImageSprite = _march.Type == MarchType.Support ? "defense" : "resources";
			ShowReinforce = _march.Type == MarchType.Support;
			
		}
		AttackShow = _isAttack;
		// Non-attack marches always show their time; attacks show it only with a watchtower of
		// level 5 or higher.
		TimeVisible = !_isAttack || _canShowTime;
	}
	
	private void HandleAllianceMemberRemoved(UserData user)
	{
		UpdateButton();
		UpdateScreenWarning();
	}

	private void HandleAllianceChanged(UpdateTypes t)
	{
		UpdateButton();
		UpdateScreenWarning();
	}
	
	private void UpdateScreenWarning()
	{
		// Assigning here also runs the setter, which updates the command center pin effect to
		// match.
		ScreenWarningVisible = _isAttack && _canShowMarch && 
			PanelManager.Instance.IsSceneVisible && DataHelper.IsForeignMarchComeToMe(_march) && !DataHelper.IsUserAllianceMarch(_march);
	}

	/// <summary>
	/// Runs once per frame with no exit. Alpha rises by 0.05 per frame until it passes 1, then
	/// moves by 0.015 per frame, tripled to 0.045 under 60 seconds remaining, down to below 0.45
	/// and back up. The warning therefore pulses between about 0.45 and 1.
	/// </summary>
	private IEnumerator FrameUpdateCoroutine()
	{
		var lastParams = new ScreenParam();
		float alpha = 0f;
		float delta = 0.05f;
		while (true)
		{
			yield return null;
			if (_march == null)
			{
				continue;
			}
			if (TimeVisible)
			{
				// ClampMin keeps a negative remaining time from showing as a negative duration.
				Time = Helper.SecondsToString(Helper.ClampMin(_march.RemainingTime, 0f), " ");
			}
			if (!ScreenWarningVisible || !_isAttack)
			{
				continue;
			}

			var rc = GetFrameRect();
			if(lastParams.Height != rc.Height || lastParams.Offset != rc.Offset)
			{
				lastParams = rc;
				// The frame starts one unit above and left of the usable area and is two units
				// taller. Example: offset 100 and height 500 give position (-1, -99) and height
				// 502.
				ScreenPosition = new Vector3(-1, -rc.Offset + 1);
				ScreenHeight = rc.Height + 2;
			}
			
			bool lessMinute = _march.RemainingTime < 60;
			float currentDelta = 0.015f * (lessMinute ? 3 : 1);
			alpha += delta;
			if (alpha > 1f)
			{
				delta = -currentDelta;
			}
			else if (alpha < 0.45f)
			{
				delta = currentDelta;
			}
			// Clamp01 caps the alpha, which can pass 1 by one step before the direction flips.
			ScreenWarningColor = new Color(1f, 1f, 1f, Mathf.Clamp01(alpha));
		}
	}

	/// <summary>
	/// Starts from the large top panel and the bottom panel. In world or kingdom view it uses the
	/// outdoor top panel height minus 60 with no bottom panel when fullscreen, or minus 10
	/// otherwise.
	/// </summary>
	private ScreenParam GetFrameRect()
	{
		int upHeight = PanelManager.Instance.LargeUpPanelHeight;
        int botHeight = PanelManager.Instance.BottomPanelHeight;
		if (ViewSwitcher.Instance.CurrentView == ViewSwitcher.Instance.WorldView
			|| ViewSwitcher.Instance.CurrentView == ViewSwitcher.Instance.KingdomsView)
		{
			if (Ngui.gui.Common.IsFullscreen)
			{
				botHeight = 0;
				upHeight = PanelManager.Instance.OutdoorUpPanelHeight - 60;
			}
			else
			{
				upHeight = PanelManager.Instance.OutdoorUpPanelHeight - 10;
			}
		}
		// Subtracting the scaled panel heights and then dividing by scale gives the height in
		// unscaled UI units. Example: Screen.height 1080, scale 2, top 100, bottom 80 give (1080 -
		// 360) / 2 = 360.
		float realHeight = Screen.height - (upHeight + botHeight) * PanelManager.Instance.Scale;
		realHeight /= PanelManager.Instance.Scale;
		return new ScreenParam(upHeight, (int)realHeight);
	}

	
	/// <summary>
	/// Returns false when the player has no watchtower.
	/// </summary>
	private bool CanShowForeignMarchValue(int level)
	{
		BuildingData building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower);
		return building != null && building.Level >= level;
	}
	
}
