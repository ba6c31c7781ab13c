/*
 * Draws one slot row of a joint assault's party list. A filled slot shows a party's player,
 * avatar, force count and travel progress, and a free or blocked slot shows a join or unlock
 * button. Click toggles an expanded view with the hero, the surviving units and a remove or
 * speedup control for the party. CreateControls fills the row and subscribes to the assault
 * manager's party events, and Clean unsubscribes them. While the slot is filled, FrameUpdate
 * refreshes the timer every frame. UpdateItem swaps in new data, collapsing an expanded row first
 * and re-expanding it afterwards where the slot allows.
 */
using System;
using System.Text;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;


public class AssaultPartyListItem : DynamicControl
{
	/// <summary>
	/// Filled shows a party's details, Free offers the Participate button and Blocked offers the
	/// Unlock button, as chosen in CreateItem and ButtonClick.
	/// </summary>
	public enum PartyItemState
	{
		Filled,
		Free,
		Blocked,
	}

	/// <summary>
	/// Stays null when the assault has no UserDestination. ButtonClick then shows an alert and
	/// stops before any level check reads it.
	/// </summary>
	public LocationData userDestinationLocation;
	
	/// <summary>
	/// Raised at the end of every Click on a filled row, after the toggle and Update, with the
	/// current party data.
	/// </summary>
	public ParameterHandler<AssaultPartyData> Clicked;

	protected AssaultPartyData _partyData;
	protected AssaultData _assaultData;
	
	private bool _progressLeftToRight;
	private DateTime _changeStatusTime;
	private DateTime _createTime;
	private DateTime _currentTime;

	private int _index;
	private bool _isUserInAssault;
	/// <summary>
	/// Holds either an AssaultPartyRemoveMember or an AssaultPartyInfoButtonsBlock, the only two
	/// types Click creates. CleanRemoveMamber relies on this to pick which events to unhook.
	/// </summary>
	private DynamicControl _removeMember;

	/// <summary>
	/// Each private Property backs a public pair: the ...Property getter exposes the bindable
	/// object, and the plain property reads or writes its value.
	/// </summary>
	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
	private readonly Property<float> _privateProgressValueProperty = new Property<float>();
	private readonly Property<string> _privateProgressStringProperty = new Property<string>();
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	private readonly Property<Vector3> _privateProgressSliderPositionProperty = new Property<Vector3>();
	private readonly Property<Vector3> _privateProgressSliderScaleProperty = new Property<Vector3>();
	private readonly Property<string> _privatePlayerNameProperty = new Property<string>();
	private readonly Property<string> _privateWarriorsCountProperty = new Property<string>();
	private readonly Property<bool> _privateArrowDownProperty = new Property<bool>();
	private readonly Property<int> _privateNumberProperty = new Property<int>();
	private readonly Property<bool> _privatePlaceFilledProperty = new Property<bool>();
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	private readonly Property<string> _privateButtonCaptionProperty = new Property<string>();
	private readonly Property<string> _privateNotFilledImageProperty = new Property<string>();
	private readonly Property<bool> _privateProgressVisibleProperty = new Property<bool>();
	private readonly Property<string> _privateWarriorsIsHereAndWaitingProperty = new Property<string>();
	private readonly Property<bool> _privateButtonDisabledProperty = new Property<bool>();
	private readonly Property<bool> _privateButtonTransporantProperty = new Property<bool>();

	private PartyItemState _itemState;

	public AssaultPartyListItem(AssaultPartyData party, AssaultData assaultassault, int index, PartyItemState itemState = PartyItemState.Blocked, bool isUserInAssault = false)
		: base("Assault/AssaultMemberInfo")
	{
		_index = index;
		_partyData = party;
		_assaultData = assaultassault;
		// The target's place, which the join checks read and nothing else set.
		if (assaultassault.UserDestination != null)
			userDestinationLocation = assaultassault.UserDestination.Location;

		// The setter calls the virtual OnItemStateChanged, so a derived override runs before the
		// derived constructor body and before _isUserInAssault is assigned below.
		ItemState = itemState;
		_isUserInAssault = isUserInAssault;
	}

	public Property<bool> ClickEffectEnableProperty
	{
		get
		{
			return _privateClickEffectEnableProperty;
		}
	}

	public bool ClickEffectEnable
	{
		get
		{
			return ClickEffectEnableProperty.GetValue();
		}
		set
		{
			ClickEffectEnableProperty.SetValue(value);
		}
	}

	public Property<float> ProgressValueProperty
	{
		get
		{
			return _privateProgressValueProperty;
		}
	}

	public float ProgressValue
	{
		get
		{
			return ProgressValueProperty.GetValue();
		}
		set
		{
			ProgressValueProperty.SetValue(value);
		}
	}
	
	public Property<string> ProgressStringProperty
	{
		get
		{
			return _privateProgressStringProperty;
		}
	}

	public string ProgressString
	{
		get
		{
			return ProgressStringProperty.GetValue();
		}
		set
		{
			ProgressStringProperty.SetValue(value);
		}
	}
	
	public Property<Texture2D> ImageProperty
	{
		get
		{
			return _privateImageProperty;
		}
	}

	public Texture2D Image
	{
		get
		{
			return ImageProperty.GetValue();
		}
		set
		{
			ImageProperty.SetValue(value);
		}
	}
	
	public Property<Vector3> ProgressSliderPositionProperty
	{
		get
		{
			return _privateProgressSliderPositionProperty;
		}
	}

	public Vector3 ProgressSliderPosition
	{
		get
		{
			return ProgressSliderPositionProperty.GetValue();
		}
		set
		{
			ProgressSliderPositionProperty.SetValue(value);
		}
	}
	
	public Property<Vector3> ProgressSliderScaleProperty
	{
		get
		{
			return _privateProgressSliderScaleProperty;
		}
	}

	public Vector3 ProgressSliderScale
	{
		get
		{
			return ProgressSliderScaleProperty.GetValue();
		}
		set
		{
			ProgressSliderScaleProperty.SetValue(value);
		}
	}
	
	public Property<string> PlayerNameProperty
	{
		get
		{
			return _privatePlayerNameProperty;
		}
	}

	public string PlayerName
	{
		get
		{
			return PlayerNameProperty.GetValue();
		}
		set
		{
			PlayerNameProperty.SetValue(value);
		}
	}
	
	public Property<string> WarriorsCountProperty
	{
		get
		{
			return _privateWarriorsCountProperty;
		}
	}

	public string WarriorsCount
	{
		get
		{
			return WarriorsCountProperty.GetValue();
		}
		set
		{
			WarriorsCountProperty.SetValue(value);
		}
	}
	
	public Property<bool> ArrowDownProperty
	{
		get
		{
			return _privateArrowDownProperty;
		}
	}

	public bool ArrowDown
	{
		get
		{
			return ArrowDownProperty.GetValue();
		}
		set
		{
			ArrowDownProperty.SetValue(value);
		}
	}
	
	public Property<int> NumberProperty
	{
		get
		{
			return _privateNumberProperty;
		}
	}

	public int Number
	{
		get
		{
			return NumberProperty.GetValue();
		}
		set
		{
			NumberProperty.SetValue(value);
		}
	}
	
	public Property<bool> PlaceFilledProperty
	{
		get
		{
			return _privatePlaceFilledProperty;
		}
	}

	public bool PlaceFilled
	{
		get
		{
			return PlaceFilledProperty.GetValue();
		}
		set
		{
			PlaceFilledProperty.SetValue(value);
		}
	}
	
	public Property<string> DescriptionProperty
	{
		get
		{
			return _privateDescriptionProperty;
		}
	}

	public string Description
	{
		get
		{
			return DescriptionProperty.GetValue();
		}
		set
		{
			DescriptionProperty.SetValue(value);
		}
	}
	
	public Property<string> ButtonCaptionProperty
	{
		get
		{
			return _privateButtonCaptionProperty;
		}
	}

	public string ButtonCaption
	{
		get
		{
			return ButtonCaptionProperty.GetValue();
		}
		set
		{
			ButtonCaptionProperty.SetValue(value);
		}
	}
	
	public Property<string> NotFilledImageProperty
	{
		get
		{
			return _privateNotFilledImageProperty;
		}
	}

	public string NotFilledImage
	{
		get
		{
			return NotFilledImageProperty.GetValue();
		}
		set
		{
			NotFilledImageProperty.SetValue(value);
		}
	}
	
	public Property<bool> ProgressVisibleProperty
	{
		get
		{
			return _privateProgressVisibleProperty;
		}
	}

	public bool ProgressVisible
	{
		get
		{
			return ProgressVisibleProperty.GetValue();
		}
		set
		{
			ProgressVisibleProperty.SetValue(value);
		}
	}
	
	public Property<string> WarriorsIsHereAndWaitingProperty
	{
		get
		{
			return _privateWarriorsIsHereAndWaitingProperty;
		}
	}

	public string WarriorsIsHereAndWaiting
	{
		get
		{
			return WarriorsIsHereAndWaitingProperty.GetValue();
		}
		set
		{
			WarriorsIsHereAndWaitingProperty.SetValue(value);
		}
	}
	
	public Property<bool> ButtonDisabledProperty
	{
		get
		{
			return _privateButtonDisabledProperty;
		}
	}

	public bool ButtonDisabled
	{
		get
		{
			return ButtonDisabledProperty.GetValue();
		}
		set
		{
			ButtonDisabledProperty.SetValue(value);
		}
	}
	
	public Property<bool> ButtonTransporantProperty
	{
		get
		{
			return _privateButtonTransporantProperty;
		}
	}

	public bool ButtonTransporant
	{
		get
		{
			return ButtonTransporantProperty.GetValue();
		}
		set
		{
			ButtonTransporantProperty.SetValue(value);
		}
	}

	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}
	
	/// <summary>
	/// The base version passes only the hero and the Hero panel type to the container, so
	/// fractionId goes unused here. Subclasses may override this to build other rows.
	/// </summary>
	protected virtual AssaultPartyUnitInfo CreateHeroInfo(HeroData hero, int fractionId = 0)
	{
		return IoCSetup.Resolve<AssaultPartyUnitInfo>(null, AssaultPartyUnitInfo.PanelType.Hero, hero);
	}


	protected virtual AssaultPartyUnitInfo CreateUnitInfo(UnitData unit, int fractionId = 0)
	{
		return IoCSetup.Resolve<AssaultPartyUnitInfo>(unit);
	}


	/// <summary>
	/// Only filled rows react. Expanding adds an optional hero row, then one row per unit with
	/// Survived above zero. A separator follows a shown unit only if it is not last in UnitList.
	/// For example, with three units where the middle one has none left, rows appear for the first
	/// and third, and only the first gets a separator (index 0 &lt; 2, index 2 is not).
	/// </summary>
	public void Click()
	{
		if (ItemState != PartyItemState.Filled) return;

		ArrowDown = !ArrowDown;
		
		if (ArrowDown)
		{
			AddSpacingBeforeHero();

			if (_partyData.Hero != null)
			{
				AddChild(CreateHeroInfo(_partyData.Hero, _partyData.User.Fraction));				
				AddSeparator();
			}

			foreach (UnitData item in _partyData.UnitList)
			{
				if (item.Survived <= 0) continue;

				AddChild(CreateUnitInfo(item, _partyData.User.Fraction));

				if (_partyData.UnitList.IndexOf(item) < _partyData.UnitList.Count - 1)
				{
					AddSeparator();
				}
			}

			// A remove or speedup control appears only for a party other than the creator's, and
			// only while the assault is not completed. The two inner conditions cannot both hold,
			// because the creator viewing it cannot also be this party's user, so at most one
			// control is added.
			if (_partyData.User.Id != _assaultData.UserCreator.Id && _assaultData.Status != AssaultStatus.Completed)
			{
				if (_assaultData.UserCreator.Id == CoreBase.Game.User.Id)
				{
					_removeMember = new AssaultPartyRemoveMember();
					((AssaultPartyRemoveMember) _removeMember).Clicked += RemoveMemberClickHandler;
					AddChild(_removeMember);
				}

				if (_partyData.User.Id == CoreBase.Game.User.Id)
				{
					_removeMember = new AssaultPartyInfoButtonsBlock();
					((AssaultPartyInfoButtonsBlock)_removeMember).RemoveClicked += RemoveMemberClickHandler;
					((AssaultPartyInfoButtonsBlock) _removeMember).SpeedupClicked += SpeedupClickHandler;
					AddChild(_removeMember);
				}
			}
		}
		else
		{
			// Passing true unhooks the control without calling its Clean, leaving removal to
			// CleanChilds. The height then goes back to the collapsed value.
			CleanRemoveMamber(true);
			CleanChilds();
			UpdateWidgetHeight();
		}
		
		Update();

		if (Clicked != null) Clicked(_partyData);
	}


	/// <summary>
	/// For a free slot, the checks run in this order: a march can leave the current city, attack
	/// units exist, capacity remains, the target location is known, and the target city is above
	/// level 5 unless it is a wonder. Only then does it open the send panel with the Assault type,
	/// the assault data and its TimeId. A blocked slot opens the unlock dialog instead. A filled
	/// slot does nothing.
	/// </summary>
	public void ButtonClick()
	{
		if (ItemState == PartyItemState.Free)
		{
			if (!MarchManager.CanSendMarch(CoreBase.Game.User.CurrentCityId))
			{
				return;
			}

			if (!DataHelper.HasUnits(MarchType.Attack))
			{
				PanelManager.OpenAlertDialog(Language.Common.Capture, Language.Message.NoAvailableForces,
					PanelManager.Back, Language.Common.Close);
				return;
			}

			// Remaining capacity is MaxUnits minus CurrentUnits. For example, 5000 and 5000 give
			// 0, and the warning reports 0 free places.
			int unitCount = GetMaxMarchUnit(Data.CityId);
			if (unitCount <= 0)
			{
				PanelManager.OpenWarningDialog(string.Format(Language.Message.Warnings[74],
					_assaultData.MaxUnits - _assaultData.CurrentUnits));
				return;
			}
			
			if (userDestinationLocation == null)
			{
				PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[15],
					PanelManager.Back, Language.Common.Close);
				return;
			}

			// Wonder locations skip the level check entirely.
			if (!userDestinationLocation.IsWonder && CheckPlayerLessThanLevelSix())
			{
				return;
			}
			
			PanelData panelData = new PanelData();
			panelData.CityId = CoreBase.Game.User.CurrentCityId;
			panelData.WorldLocation = new WorldLocationData(_assaultData.UserCreator.Location.Point,
				_assaultData.UserCreator.Location);
			panelData.Set("marchType", MarchType.Assault);

			panelData.Set("assaultData", _assaultData);
			panelData.Set("startTime", _assaultData.TimeId);

			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldSendAssaultPanel>(), panelData);
		}
		else if (ItemState == PartyItemState.Blocked)
		{
			PanelData panelData = new PanelData();
			panelData.Set("assaultData", _assaultData);
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<UnlockAssaultSlotDialog>(), panelData);
		}
	}

	/// <summary>
	/// Returns true after showing the level dialog when the target's city level is 5 or lower,
	/// which makes ButtonClick abort. It reads userDestinationLocation, which the caller has
	/// already checked for null.
	/// </summary>
	private bool CheckPlayerLessThanLevelSix()
	{
		if (userDestinationLocation.User.CityLevel <= 5)
		{
			PanelManager.ShowPlayerLessThanLevelSixDialog(this, new WorldLocationData(_assaultData.UserCreator.Location.Point,
				_assaultData.UserCreator.Location), MarchType.Assault, _assaultData);
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Returns 0 when no party data is attached.
	/// </summary>
	public int UserId
	{
		get
		{
			return _partyData != null ? _partyData.User.Id : 0;
		}
	}

	/// <summary>
	/// Every assignment fires OnItemStateChanged, even when the value does not change.
	/// </summary>
	public PartyItemState ItemState
	{
		get
		{
			return _itemState;
		}
		private set
		{
			_itemState = value;

			OnItemStateChanged();
		}
	}
	
	/// <summary>
	/// Transform.Find returns null if the instance has no child named Table.
	/// </summary>
	public override Transform ContentTransform
	{
		get
		{
			return Instance.transform.Find("Table");
		}
	}

	/// <summary>
	/// The x scale of 1 or -1 mirrors the slider. The position x is then forced to the matching
	/// sign: an x of 40 becomes -40 when left to right, and 40 otherwise.
	/// </summary>
	protected bool ProgressLeftToRight
	{
		get { return _progressLeftToRight; }
		set
		{
			_progressLeftToRight = value;

			ProgressSliderScale = new Vector3(_progressLeftToRight ? 1 : -1, 1, 1);
			var pos = ProgressSliderPosition;
			ProgressSliderPosition = new Vector3(Mathf.Abs(pos.x) * (_progressLeftToRight ? -1 : 1), pos.y, pos.z);
		}
	}

	/// <summary>
	/// An expanded row is collapsed first so that rows built from the old data are removed. When a
	/// filled slot becomes free it stays collapsed. Otherwise it is clicked again after CreateItem,
	/// but that second Click only expands if the new state is Filled.
	/// </summary>
	public void UpdateItem(AssaultPartyData assaultPartyData, AssaultData assaultData, PartyItemState itemState,
		bool isUserInAssault = false)
	{
		_partyData = assaultPartyData;
		_assaultData = assaultData;

		var needClick = false;
		if (ItemState == PartyItemState.Filled && itemState == PartyItemState.Free && ArrowDown)
		{
			Click();
		}
		else if (ArrowDown)
		{
			needClick = true;
			Click();
		}
		ItemState = itemState;
		_isUserInAssault = isUserInAssault;

		CreateItem();

		if (needClick)
		{
			Click();
		}
	}

	/// <summary>
	/// Turns the row into a free slot and resets it to the collapsed height of 123. _partyData is
	/// kept, and CreateControls rebuilds the slot text and re-subscribes the events.
	/// </summary>
	public void RemoveUser()
	{
		ItemState = PartyItemState.Free;
		CleanChilds();
		Instance.GetComponent<UIWidget>().height = 123;
		CreateControls();
	}

	/// <summary>
	/// Unsubscribing here stops the assault manager from calling into this row after it is cleaned.
	/// The removal control is unhooked but not separately cleaned, matching the collapse path.
	/// </summary>
	public override void Clean()
	{
		base.Clean();

		CleanRemoveMamber(true);
		CoreBase.Game.AssaultManager.AssaultPartyUpdate -= AssaultPartyUpdateHandler;
		CoreBase.Game.AssaultManager.AssaultPartyReached -= AssaultPartyReachedHandler;
	}

	/// <summary>
	/// Empty and blocked slots have no timer, so the per-frame refresh runs only for filled ones.
	/// </summary>
	protected override void FrameUpdate()
	{
		base.FrameUpdate();

		if (ItemState != PartyItemState.Filled) return;

		UpdateTime();
	}

	/// <summary>
	/// Order matters here. ProgressString is first set to the plain time, because
	/// FormatProgressString reads it and wraps it in colour tags. The progress value is the elapsed
	/// share of the party's total time.
	/// </summary>
	protected virtual void UpdateTime()
	{
		if (IsPanelCleaning) return;

		ProgressString = Helper.SecondsToString(_partyData.RemainingTime);
		ProgressString = FormatProgressString();
		ProgressValue = 1 - _partyData.RemainingTime / _partyData.TotalTime;

		UpdateProgressState();
	}
	
	/// <summary>
	/// Empty hooks for subclasses. The base row adds no spacing or separators.
	/// </summary>
	protected virtual void OnItemStateChanged()
	{
	}

	protected virtual void AddSpacingBeforeHero()
	{
	}

	protected virtual void AddSeparator()
	{
	}

	/// <summary>
	/// Uses one colour when the party needs longer than the assault's remaining time, and another
	/// otherwise. "[-]" closes the colour tag.
	/// </summary>
	protected virtual string FormatProgressString()
	{
		return ((_partyData.RemainingTime > _assaultData.RemainingTime) ? "[8D0802]" : "[FFE49C]") + ProgressString + "[-]";
	}

	/// <summary>
	/// With isCleaning set, only the handlers are removed and the caller's cleanup handles the
	/// control. Otherwise the control's Clean is called here, as UpdateProgressState does. Any
	/// control that is not an AssaultPartyRemoveMember is treated as the buttons block.
	/// </summary>
	private void CleanRemoveMamber(bool isCleaning)
	{
		if (_removeMember == null) return;
		
		if (_removeMember is AssaultPartyRemoveMember)
		{
			((AssaultPartyRemoveMember) _removeMember).Clicked -= RemoveMemberClickHandler;
		}
		else
		{
			((AssaultPartyInfoButtonsBlock)_removeMember).RemoveClicked -= RemoveMemberClickHandler;
			((AssaultPartyInfoButtonsBlock)_removeMember).SpeedupClicked -= SpeedupClickHandler;
		}

		if (!isCleaning)
		{
			_removeMember.Clean();
		}

		_removeMember = null;
	}

	/// <summary>
	/// 123 is the collapsed row height, the same value RemoveUser sets.
	/// </summary>
	protected virtual void UpdateWidgetHeight()
	{
		UIWidget.height = 123;
	}

	/// <summary>
	/// Builds the forces label as a count over the maximum inside a bold, coloured span. A count at
	/// or above MaxUnits, such as 1000 of 1000, gets its own colour tag. The closing "[-][/b]" ends
	/// the outer colour and the bold.
	/// </summary>
	protected virtual string FormatWarriorsCount()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("[553615]").Append(Language.WarBloc_Dialog.Forces).Append(" [b]");

		string unitCount = Helper.FormatNumberWithSeparator(_partyData.UnitCount);
		if (_partyData.UnitCount >= _assaultData.MaxUnits)
		{
			stringBuilder.Append("[8E0802]").Append(unitCount).Append("[-]");
		}
		else
		{
			stringBuilder.Append(unitCount);
		}
		
		stringBuilder.Append("/" + Helper.FormatNumberWithSeparator(_assaultData.MaxUnits) + "[-][/b]");
		return stringBuilder.ToString();
	}

	protected virtual string GetItemStateIcon()
	{
		return ItemState == PartyItemState.Free ? "tile_unknown" : "lock_1";
	}

	/// <summary>
	/// Number is 1-based, so an _index of 0 shows 1.
	/// </summary>
	protected override void CreateControls()
	{
		Number = _index + 1;
		WarriorsIsHereAndWaiting = Language.OnslaughtMoreDetailed_Dialog.ForcesArrivedAndAwaitBeginningOfOnslaught;

		CreateItem();

		// RemoveUser calls CreateControls again, so any earlier handlers are removed before
		// they are added, keeping one subscription each until Clean.
		CoreBase.Game.AssaultManager.AssaultPartyUpdate -= AssaultPartyUpdateHandler;
		CoreBase.Game.AssaultManager.AssaultPartyReached -= AssaultPartyReachedHandler;
		CoreBase.Game.AssaultManager.AssaultPartyUpdate += AssaultPartyUpdateHandler;
		CoreBase.Game.AssaultManager.AssaultPartyReached += AssaultPartyReachedHandler;
	}

	/// <summary>
	/// Scans the current city's marches for an assault march carrying this assault id.
	/// </summary>
	private static bool IsUserHasMarchInThisAssault(string assaultId)
	{
		foreach (var item in CoreBase.Game.User.CurrentCity.March)
		{
			if (item.Value.IsAssault)
			{
				if (item.Value.AssaultId == assaultId)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The CityId argument is not used. The result can be zero or negative, and ButtonClick treats
	/// any value of zero or less as full.
	/// </summary>
	protected int GetMaxMarchUnit(int CityId)
	{
		return _assaultData.MaxUnits - _assaultData.CurrentUnits;
	}
	
	/// <summary>
	/// Called on creation and on every matching party update. It refreshes only the count text and
	/// progress state, not the expanded rows.
	/// </summary>
	protected void UpdateData()
	{
		WarriorsCount = FormatWarriorsCount();
		UpdateProgressState();
	}

	/// <summary>
	/// For an open slot, the button is disabled without the transparent look when the assault is
	/// completed, or when a free slot is offered to a user already in the assault or already
	/// marching to it. Otherwise the button is disabled, made transparent and captioned about the
	/// other kingdom when exactly one of the creator's city and the user's current city has a
	/// CityPhantom.
	/// </summary>
	private void CreateItem()
	{
		PlaceFilled = (ItemState == PartyItemState.Filled);

		if (!PlaceFilled)
		{
			Description = ItemState == PartyItemState.Free ? Language.OnslaughtMoreDetailed_Dialog.YouCanSendYourForcesAndTakePartInJointOnslaught : Language.OnslaughtMoreDetailed_Dialog.YouCanDeblockThisSlotForOneMoreJarl;
			ButtonCaption = ItemState == PartyItemState.Free ? Language.Common.Participate : Language.Common.Unlock;

			NotFilledImage = GetItemStateIcon();

			if ((_isUserInAssault && ItemState == PartyItemState.Free) || _assaultData.Status == AssaultStatus.Completed ||
			    (IsUserHasMarchInThisAssault(_assaultData.Id) && ItemState == PartyItemState.Free))
			{
				ButtonDisabled = true;
			}
			else
			{
				ButtonDisabled = (_assaultData.UserCreator.CityPhantom != null && CoreBase.Game.User.CurrentCity.CityPhantom == null) ||
				                 (_assaultData.UserCreator.CityPhantom == null && CoreBase.Game.User.CurrentCity.CityPhantom != null);
				if (ButtonDisabled)
				{
					ButtonTransporant = true;
					Description = Language.KingdomsWar.YouCannotJoinOnslaughtInAnotherKingdom;
				}
			}
		}
		else
		{
			PlayerName = _partyData.User.Name;

			Helper.LoadUserAvatar(_partyData.User, ImageProperty);

			UpdateData();
		}
	}

	/// <summary>
	/// The progress bar shows while at least 0.5 remains. Nothing more happens for the creator's
	/// party or when no control exists. Once the assault completes, the control is removed
	/// directly, the height shrinks and the parent panel refreshes. Otherwise the centre cancel
	/// button of a buttons block appears once the bar is hidden.
	/// </summary>
	private void UpdateProgressState()
	{
		ProgressVisible = _partyData.RemainingTime >= 0.5;

		if (_partyData.User.Id == _assaultData.UserCreator.Id) return;
		if (_removeMember == null) return;
		
		if (_assaultData.Status == AssaultStatus.Completed)
		{
			CleanRemoveMamber(false);
			UpdateWidgetHeight();
			ParentPanel.Update();
		}
		else
		{
			var block = _removeMember as AssaultPartyInfoButtonsBlock;
			if (block != null)
			{
				block.CenterCancelButtonVisible = !ProgressVisible;
			}
		}
	}

	/// <summary>
	/// The creator is asked to confirm excluding this member, while anyone else is asked to confirm
	/// leaving. Yes runs CancelAssault and No goes back.
	/// </summary>
	private void RemoveMemberClickHandler()
	{
		PanelManager.OpenAlertDialog(Language.Message.Attention,
			_assaultData.UserCreator.Id == CoreBase.Game.User.Id
			? Language.Message.YouSureYouWantToExcludeThisJarlFromOnslaughtParticipantsList
			: Language.Message.YouSureYouWantToLeaveOnslaught,
			CancelAssault, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
	}

	private void AssaultPartyUpdateHandler(AssaultPartyData partyData)
	{
		if (_partyData == null) return;
		// We do not care about other users parties
		if (partyData.Id != _partyData.Id) return;

		// Merges the new values into the existing party object rather than replacing it.
		_partyData.Update(partyData);
		UpdateData();
	}

	/// <summary>
	/// Plays the arrival sound only when both the assault id and this row's user match.
	/// </summary>
	private void AssaultPartyReachedHandler(string assaultId, int userId)
	{
		if (_partyData == null || _assaultData.Id != assaultId || _partyData.User.Id != userId) return;

		SoundManager.Instance.PlaySoundByName("storming_come", false);
	}

	/// <summary>
	/// Back closes the confirmation first. The creator asks the server to remove this party's user.
	/// Anyone else cancels their forward march if one exists, otherwise returns their
	/// reinforcement. With neither, it logs a warning and stops.
	/// </summary>
	private void CancelAssault()
	{
		PanelManager.Back();

		if (_assaultData.UserCreator.Id == CoreBase.Game.User.Id)
		{
			if (_partyData != null)
			{
				CoreBase.Server.Assault.RemoveMember(CoreBase.Game.User.CurrentCityId, _assaultData.Id, _partyData.User.Id);
			}
		}
		else
		{
			MarchData march = DataHelper.GetAssaultForwardMarch(_assaultData.Id);
			if (march != null)
			{
				MarchManager.CancelMarch(march);
			}
			else
			{
				ReinforceData reinforce = DataHelper.GetAssaultReinforce(_assaultData.Id);
				if (reinforce == null)
				{
						CoreBase.LogWarning("No march and reinforce for assault: '{0}'", _assaultData.Id);
						return;
				}
				CoreBase.Server.March.ReturnReinforce(reinforce.CityId, reinforce.Key);
			}
		}
	}

	/// <summary>
	/// Looks for a march in the current city with this assault id, and the last match wins. If none
	/// is found, nothing opens.
	/// </summary>
	private void SpeedupClickHandler()
	{
		MarchData assaultMarch = null;
		foreach (var item in CoreBase.Game.User.CurrentCity.March)
		{
			if (_assaultData.Id == item.Value.AssaultId)
			{
				assaultMarch = item.Value;
			}
		}

		if (assaultMarch != null)
		{
			PanelManager.ShowMarchSpeedup(CoreBase.Game.User.CurrentCityId, assaultMarch.Key);
		}
	}
}
