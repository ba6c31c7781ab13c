/*
 * Builds the hospital tab as a vertical stack: a capacity block, a message block, a scrollable
 * list of wounded-unit rows, a heal block and a progress block, with subclasses supplying the
 * borders and spacing. CreateControls builds the layout once, sorts the unit dictionary by tier
 * and subscribes to building and recovery events, which Clean removes again. UpdateControls
 * recomputes the city's hospital capacity, rebuilds the rows from the user's recovery units and
 * the city's recovery queue, then shows or hides each block depending on which of the two is
 * empty. Slider changes go through UnitsValueChangeHandler, which caps the running selected total
 * at the smaller of capacity and available units.
 */
using System.Collections.Generic;

public abstract class HospitalContent : DynamicControl, ITabProgressContent
{
	protected Scroll _scroll;

	protected HospitalCapacityBlock _hospitalCapacityBlock;

	protected HospitalMessageBlock _hospitalMessageBlock;

	protected HospitalHealBlock _hospitalHealBlock;

	protected HospitalProgressContent _hospitalProgressContent;

	/// <summary>
	/// Counts ThumbPressChanged notifications with false that no true has yet matched; the scroll
	/// may move only while this is zero.
	/// </summary>
	private int _rolloverCounter = 0;

	/// <summary>
	/// Sum of the HospitalCapacity bonuses of every hospital in the city that has a current level,
	/// recomputed in UpdateControls.
	/// </summary>
	private int _hospitalCapacity = 0;

	/// <summary>
	/// Units offered by the list: counts added per row in CreateListItem, plus queued counts added
	/// in UpdateScroll.
	/// </summary>
	private int _availableUnitsNumber = 0;

	/// <summary>
	/// Running sum of the values in _selectedUnits, kept in step by UnitsValueChangeHandler.
	/// </summary>
	private int _selectedUnitsNumber = 0;

	/// <summary>
	/// At most one row per unit id, because CreateListItem returns early for ids already present.
	/// </summary>
	private Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, HospitalUnitItem> _hospitalUnitItems;

	/// <summary>
	/// Selected count per unit id, seeded with 0 when a row is created so that
	/// UnitsValueChangeHandler can subtract the old value.
	/// </summary>
	private Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, int> _selectedUnits;

	/// <summary>
	/// Every dictionary unit, sorted once by CompareUnitsByTier, which fixes the order of rows in
	/// the scroll.
	/// </summary>
	private List<DictionaryInfo.Unit> _unitsSortingOrder;

	private readonly EZData.Property<bool> _privateIsHealingProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateIsOverProperty = new EZData.Property<bool>();

	public event EmptyHandler ProgressStarted;

	public event EmptyHandler ProgressFinished;

	public bool IsProgressActive { get; private set; }

	public EZData.Property<bool> IsHealingProperty
	{
		get
		{
			return this._privateIsHealingProperty;
		}
	}

	public bool IsHealing
	{
		get
		{
			return this.IsHealingProperty.GetValue();
		}
		set
		{
			this.IsHealingProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsOverProperty
	{
		get
		{
			return this._privateIsOverProperty;
		}
	}

	public bool IsOver
	{
		get
		{
			return this.IsOverProperty.GetValue();
		}
		set
		{
			this.IsOverProperty.SetValue(value);
		}
	}

	public ProgressTabButton TabButton { get; set; }

	protected HospitalContent(string prefabName = null) : base(prefabName)
	{ }

	protected abstract void AddTopBorder();

	protected abstract void AddSpacing();

	protected abstract void AddBottomBorder();

	protected virtual void MessageVisibiliyChanged(DynamicControl message, DynamicControl scroll)
	{ }

	protected override void CreateControls()
	{
		// Children are added in display order, so moving these calls reorders the panel. The
		// dictionaries must exist before UpdateControls runs at the end.
		this.IsFlexibleWidth = this.IsFlexibleHeight = true;
		base.CreateControls();
		this._hospitalUnitItems = new Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, HospitalUnitItem>();
		this._selectedUnits = new Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, int>();
		this.AddTopBorder();
		this._hospitalCapacityBlock = new HospitalCapacityBlock();
		this._hospitalCapacityBlock.SelectAllUnitsChanged += this.SelectAllUnitsChangedHandler;
		this._hospitalCapacityBlock.RemoveAllUnitsChanged += this.RemoveAllUnitsChangedHandler;
		this.AddChild(this._hospitalCapacityBlock, -1);
		this._hospitalMessageBlock = IoCSetup.Resolve<HospitalMessageBlock>(new object[] { Language.Lazaret_Dialog.JarlYouDontHaveWoundedWarriors });
		this.AddChild(this._hospitalMessageBlock, -1);
		this.AddSpacing();
		this._scroll = new Scroll();
		this.AddChild(this._scroll, -1);
		this.AddSpacingAfterScroll();
		this._hospitalHealBlock = new HospitalHealBlock();
		this.AddChild(this._hospitalHealBlock, -1);
		this._hospitalProgressContent = IoCSetup.Resolve<HospitalProgressContent>(new object[0]);
		this._hospitalProgressContent.ChangeVisibility += this.ChangeVisibilityHandler;
		this.AddChild(this._hospitalProgressContent, -1);
		this.AddBottomBorder();
		// If the city already has a recovery queue when the tab is built, progress starts and the
		// queue key is stored under "queueKey".
		if (DataHelper.GetRecoveryQueueData(this.Data.CityId) != null)
		{
			this.StartProgress();
			this.Data.Set("queueKey", DataHelper.GetRecoveryQueueData(this.Data.CityId).QueueKey);
		}
		this._unitsSortingOrder = new List<DictionaryInfo.Unit>();
		foreach (KeyValuePair<Braredex.Vikings.Server.API.Dictionary.UnitId, DictionaryInfo.Unit> unitPair in CoreBase.Game.Dictionary.Units)
		{
			this._unitsSortingOrder.Add(unitPair.Value);
		}
		this._unitsSortingOrder.Sort(CompareUnitsByTier);
		this.UpdateControls();
		CoreBase.Game.BuildingManager.Changed += this.BuildingUpdateHandler;
		CoreBase.Game.UnitsManager.RecoveryChanged += this.RecoveryChangedHandler;
		CoreBase.Game.UnitsManager.RecoveryQueueChanged += this.RecoveryQueueChangedHandler;
	}

	/// <summary>
	/// Shows the green plus whenever the user has any recovery units; does nothing when no tab
	/// button is set.
	/// </summary>
	public void UpdatePlusIcon()
	{
		if (this.TabButton == null)
		{
			return;
		}
		this.TabButton.IsGreenPlusIcon = CoreBase.Game.User.RecoveryUnits != null && CoreBase.Game.User.RecoveryUnits.Count > 0;
	}

	/// <summary>
	/// Can only start progress; stopping happens through RecoveryQueueChangedHandler on a Remove
	/// update.
	/// </summary>
	public void CheckRecoveryProgress()
	{
		if (CoreBase.Game.User.RecoveryQueue != null && CoreBase.Game.User.RecoveryQueue.Count > 0)
		{
			this.StartProgress();
		}
	}

	public override void Clean()
	{
		// The null checks cover Clean running before CreateControls created these blocks.
		if (this._hospitalCapacityBlock != null)
		{
			this._hospitalCapacityBlock.SelectAllUnitsChanged -= this.SelectAllUnitsChangedHandler;
			this._hospitalCapacityBlock.RemoveAllUnitsChanged -= this.RemoveAllUnitsChangedHandler;
		}
		if (this._hospitalProgressContent != null)
		{
			this._hospitalProgressContent.ChangeVisibility -= this.ChangeVisibilityHandler;
		}
		base.Clean();
		CoreBase.Game.BuildingManager.Changed -= this.BuildingUpdateHandler;
		CoreBase.Game.UnitsManager.RecoveryChanged -= this.RecoveryChangedHandler;
		CoreBase.Game.UnitsManager.RecoveryQueueChanged -= this.RecoveryQueueChangedHandler;
	}

	protected virtual void AddSpacingAfterScroll()
	{
		this.AddChild(new SpacingControl(0, 7), -1);
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		if (this.Data == null)
		{
			return;
		}
		// Without panel data or a "buildingData" entry nothing is recomputed.
		global::Data.BuildingData buildingData = this.Data.Get<global::Data.BuildingData>("buildingData");
		if (buildingData == null)
		{
			return;
		}
		this._hospitalCapacity = 0;
		List<global::Data.BuildingData> hospitals = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Hospital, this.Data.CityId);
		for (int i = 0; i < hospitals.Count; i++)
		{
			global::Data.BuildingData hospital = hospitals[i];
			if (hospital.CurrentLevelBuilding == null)
			{
				continue;
			}
			// Example: hospitals with bonuses 100 and 250 give a capacity of 350; a hospital with
			// no current level adds nothing.
			this._hospitalCapacity += (int)hospital.CurrentLevelBuilding.Bonuses[DictionaryInfo.BuildingBonusType.HospitalCapacity];
		}
		bool isQueueListEmpty = DataHelper.GetRecoveryQueueData(this.Data.CityId) == null;
		this._availableUnitsNumber = 0;
		this._selectedUnitsNumber = 0;
		this._hospitalUnitItems.Clear();
		// The list must be rebuilt first, because the capacity, heal and progress blocks read the
		// counters it fills.
		this.UpdateScroll(isQueueListEmpty);
		bool isRecoveryListEmpty = CoreBase.Game.User.RecoveryUnits.Count == 0;
		this.UpdateCapacityBlock(isQueueListEmpty, isRecoveryListEmpty);
		this.UpdateHealBlock(isQueueListEmpty, isRecoveryListEmpty);
		this.UpdateProgressBlock(isQueueListEmpty, isRecoveryListEmpty);
		this._hospitalMessageBlock.Visible = isQueueListEmpty && isRecoveryListEmpty;
		this.MessageVisibiliyChanged(this._hospitalMessageBlock, this._scroll);
		// Restores a selection saved in panel data; this has to follow UpdateScroll so that the
		// rows exist.
		if (this.Data.Contain("selectedUnits"))
		{
			this.SelectUnitsFromPanelData(this.Data.Get<Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, int>>("selectedUnits"));
		}
		this.ChangeVisibilityHandler();
		this.UpdatePlusIcon();
	}

	protected virtual void UpdateScroll(bool isQueueListEmpty)
	{
		// Clears every row and counter, then refills them. With a queue, a unit with 5 recovering
		// and 3 queued gets one row for 5, its max raised to 8, available raised by 3 and 3
		// preselected. A unit that is only queued gets a row for 3 with 3 preselected. Without a
		// queue, only recovering units are listed.
		this._scroll.CleanChilds();
		this._scroll.ResetPosition(default(UnityEngine.Vector2));
		this._selectedUnits.Clear();
		this._hospitalUnitItems.Clear();
		this._availableUnitsNumber = 0;
		this._selectedUnitsNumber = 0;
		this.AddScrollSpacing(this._scroll);
		if (!isQueueListEmpty)
		{
			Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, int> queueUnits = DataHelper.GetRecoveryQueueData(this.Data.CityId).Units;
			foreach (DictionaryInfo.Unit unit in this._unitsSortingOrder)
			{
				if (CoreBase.Game.User.RecoveryUnits.ContainsKey(unit.Id))
				{
					this.CreateListItem(unit.Id, CoreBase.Game.User.RecoveryUnits[unit.Id]);
					// Rows for units not in the queue keep their plain recovery count.
					if (!queueUnits.ContainsKey(unit.Id) || this._hospitalUnitItems[unit.Id] == null)
					{
						continue;
					}
					this._hospitalUnitItems[unit.Id].MaxRecoverUnitsNumber += queueUnits[unit.Id];
					this._availableUnitsNumber += queueUnits[unit.Id];
					this._hospitalUnitItems[unit.Id].Slider.SetSelectedCount(queueUnits[unit.Id]);
				}
				else if (queueUnits.ContainsKey(unit.Id))
				{
					this.CreateListItem(unit.Id, queueUnits[unit.Id]);
					this._hospitalUnitItems[unit.Id].Slider.SetSelectedCount(queueUnits[unit.Id]);
				}
			}
		}
		else
		{
			foreach (DictionaryInfo.Unit unit in this._unitsSortingOrder)
			{
				if (CoreBase.Game.User.RecoveryUnits.ContainsKey(unit.Id))
				{
					this.CreateListItem(unit.Id, CoreBase.Game.User.RecoveryUnits[unit.Id]);
				}
			}
		}
		this._scroll.Update();
	}

	protected abstract void AddScrollSpacing(DynamicControl layout);

	/// <summary>
	/// Hidden when both lists are empty, otherwise shown only while a queue exists.
	/// </summary>
	protected virtual void UpdateProgressBlock(bool isQueueListEmpty, bool isRecoveryListEmpty)
	{
		if (isQueueListEmpty && isRecoveryListEmpty)
		{
			this._hospitalProgressContent.Visible = false;
			return;
		}
		this._hospitalProgressContent.Visible = !isQueueListEmpty;
		this._hospitalProgressContent.Update();
	}

	/// <summary>
	/// Shown only when recovery units exist and no queue is running, and then refreshed with the
	/// current selection.
	/// </summary>
	private void UpdateHealBlock(bool isQueueListEmpty, bool isRecoveryListEmpty)
	{
		if (isQueueListEmpty && isRecoveryListEmpty)
		{
			this._hospitalHealBlock.Visible = false;
			return;
		}
		this._hospitalHealBlock.Visible = isQueueListEmpty;
		if (isQueueListEmpty)
		{
			this._hospitalHealBlock.UpdateBlock(this._selectedUnits);
		}
	}

	/// <summary>
	/// With both lists empty it shows zero counts against the capacity and turns selection off.
	/// With only a queue it leaves the block as it was. Otherwise selection is allowed only while
	/// there is no queue.
	/// </summary>
	protected virtual void UpdateCapacityBlock(bool isQueueListEmpty, bool isRecoveryListEmpty)
	{
		if (isQueueListEmpty && isRecoveryListEmpty)
		{
			this._hospitalCapacityBlock.UpdateBlock(0, 0, this._hospitalCapacity);
			this._hospitalCapacityBlock.IsAvailable = false;
			return;
		}
		if (isRecoveryListEmpty)
		{
			return;
		}
		this._hospitalCapacityBlock.UpdateBlock(this._selectedUnitsNumber, this._availableUnitsNumber, this._hospitalCapacity);
		this._hospitalCapacityBlock.IsAvailable = isQueueListEmpty;
	}

	private void UnitsValueChangeHandler(Braredex.Vikings.Server.API.Dictionary.UnitId unitId, int value)
	{
		// Example: capacity 10, available 15, 6 selected on other rows, request 7. The limit is
		// 10, 6 + 7 exceeds it, so the value becomes 4, IsLimit is set and the total reaches 10.
		// Only _selectedUnits takes the clamped value.
		this._selectedUnitsNumber -= this._selectedUnits[unitId];
		int limit = this._availableUnitsNumber > this._hospitalCapacity ? this._hospitalCapacity : this._availableUnitsNumber;
		if (this._selectedUnitsNumber + value > limit)
		{
			value = limit - this._selectedUnitsNumber;
			this._hospitalUnitItems[unitId].IsLimit = true;
		}
		else
		{
			this._hospitalUnitItems[unitId].IsLimit = false;
		}
		this._selectedUnits[unitId] = value;
		this._selectedUnitsNumber += this._selectedUnits[unitId];
		bool isQueueListEmpty = DataHelper.GetRecoveryQueueData(this.Data.CityId) == null;
		// Here recovery emptiness is judged by the scroll's child count, not by the user's
		// RecoveryUnits.
		bool isRecoveryListEmpty = this._scroll.ChildCount == 0;
		this.UpdateCapacityBlock(isQueueListEmpty, isRecoveryListEmpty);
		this.UpdateHealBlock(isQueueListEmpty, isRecoveryListEmpty);
	}

	private void SelectAllUnitsChangedHandler()
	{
		// Ignored while a queue exists. Fills rows in dictionary enumeration order, which is not
		// necessarily tier order, from a budget of min(capacity, available). Example: with a
		// budget of 10 and rows of max 4 and 8, the first is filled, the second is set to 6 and
		// any later rows to 0.
		if (DataHelper.GetRecoveryQueueData(this.Data.CityId) != null)
		{
			return;
		}
		int remaining = this._availableUnitsNumber >= this._hospitalCapacity ? this._hospitalCapacity : this._availableUnitsNumber;
		foreach (KeyValuePair<Braredex.Vikings.Server.API.Dictionary.UnitId, HospitalUnitItem> itemPair in this._hospitalUnitItems)
		{
			HospitalUnitItem item = itemPair.Value;
			if (item.MaxRecoverUnitsNumber <= remaining)
			{
				item.Slider.SetMaxSliderValue();
				remaining -= item.MaxRecoverUnitsNumber;
			}
			else
			{
				item.Slider.SetSelectedCount(remaining);
				remaining = 0;
			}
		}
	}

	private void RemoveAllUnitsChangedHandler()
	{
		// Ignored while a queue exists; otherwise every row's slider is cleared.
		if (DataHelper.GetRecoveryQueueData(this.Data.CityId) != null)
		{
			return;
		}
		foreach (KeyValuePair<Braredex.Vikings.Server.API.Dictionary.UnitId, HospitalUnitItem> itemPair in this._hospitalUnitItems)
		{
			itemPair.Value.Slider.ClearSelected();
		}
	}

	private void SelectUnitsFromPanelData(Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, int> selectedUnits)
	{
		// Saved counts apply only to units that still have a row, each capped at that row's
		// MaxRecoverUnitsNumber.
		foreach (KeyValuePair<Braredex.Vikings.Server.API.Dictionary.UnitId, int> unitPair in selectedUnits)
		{
			if (!this._hospitalUnitItems.ContainsKey(unitPair.Key))
			{
				continue;
			}
			if (unitPair.Value <= this._hospitalUnitItems[unitPair.Key].MaxRecoverUnitsNumber)
			{
				this._hospitalUnitItems[unitPair.Key].Slider.SetSelectedCount(unitPair.Value);
			}
			else
			{
				this._hospitalUnitItems[unitPair.Key].Slider.SetSelectedCount(this._hospitalUnitItems[unitPair.Key].MaxRecoverUnitsNumber);
			}
		}
	}

	private void ChangeVisibilityHandler()
	{
		// IsHealing follows the queue. IsOver also requires that neither the speedup panel nor an
		// alert dialog is open, and the progress content's visibility follows IsOver.
		bool hasQueue = DataHelper.GetRecoveryQueueData(this.Data.CityId) != null;
		bool noDialogs = PanelManager.Instance.GetPanel<HospitalSpeedupPanel>() == null && PanelManager.Instance.GetPanel<AlertDialog>() == null;
		this.IsHealing = hasQueue;
		this.IsOver = noDialogs && hasQueue;
		this._hospitalProgressContent.SetVisibility(this.IsOver);
	}

	private void BuildingUpdateHandler(UpdateTypes type, int cityId, List<string> list)
	{
		// Runs for every building change, whatever the city.
		this.UpdateControls();
		this.Update();
	}

	private void RecoveryChangedHandler(UpdateTypes type, int cityId, List<Braredex.Vikings.Server.API.Dictionary.UnitId> unitsList)
	{
		// Ignores updates for other cities.
		if (cityId != this.Data.CityId)
		{
			return;
		}
		this.UpdateControls();
	}

	private void RecoveryQueueChangedHandler(UpdateTypes type, int cityId, List<string> queueList)
	{
		if (cityId != this.Data.CityId)
		{
			return;
		}
		// On Add the queue key is read again and stored. On Remove, ProgressFinished is raised.
		// The closing UpdateControls reaches ChangeVisibilityHandler, which sets IsOver once more.
		this.IsOver = DataHelper.GetRecoveryQueueData(this.Data.CityId) != null;
		if (type == UpdateTypes.Add)
		{
			this.StartProgress();
			this.Data.Set("queueKey", DataHelper.GetRecoveryQueueData(this.Data.CityId).QueueKey);
		}
		if (type == UpdateTypes.Remove)
		{
			this.StopProgress();
		}
		this.UpdateControls();
	}

	private void ScrollAllowHandler(bool value)
	{
		if (this._scroll == null)
		{
			return;
		}
		// Example: two false calls then one true leave the counter at 1, so scrolling stays
		// locked; a true at zero keeps it at zero.
		if (!value)
		{
			this._rolloverCounter++;
		}
		else if (this._rolloverCounter > 0)
		{
			this._rolloverCounter--;
		}
		else
		{
			this._rolloverCounter = 0;
		}
		this._scroll.AllowScroll = this._rolloverCounter == 0;
	}

	private void CreateListItem(Braredex.Vikings.Server.API.Dictionary.UnitId unitId, int count)
	{
		// The early return ensures that a unit's count is added to _availableUnitsNumber only
		// once.
		if (this._hospitalUnitItems.ContainsKey(unitId))
		{
			return;
		}
		HospitalUnitItem item = IoCSetup.Resolve<HospitalUnitItem>(new object[] { unitId, count });
		item.ThumbPressChanged += this.ScrollAllowHandler;
		this._scroll.AddChild(item, -1);
		if (!this._selectedUnits.ContainsKey(unitId))
		{
			this._selectedUnits.Add(unitId, 0);
		}
		if (!this._hospitalUnitItems.ContainsKey(unitId))
		{
			this._hospitalUnitItems.Add(unitId, item);
		}
		this._availableUnitsNumber += count;
		item.UnitsValueChanged += this.UnitsValueChangeHandler;
	}

	private void StartProgress()
	{
		// The flag is set before the event so that subscribers see the new state.
		this.IsProgressActive = true;
		if (this.ProgressStarted != null)
		{
			this.ProgressStarted();
		}
	}

	private void StopProgress()
	{
		// As in StartProgress, the flag changes before ProgressFinished is raised.
		this.IsProgressActive = false;
		if (this.ProgressFinished != null)
		{
			this.ProgressFinished();
		}
	}

	private static int CompareUnitsByTier(DictionaryInfo.Unit first, DictionaryInfo.Unit second)
	{
		// Orders higher tiers first and, within a tier, lower ids first; a tier-3 unit compared
		// with a tier-1 unit returns -1 and sorts earlier.
		if (first.Tier == second.Tier)
		{
			if (first.Id == second.Id)
			{
				return 0;
			}
			return (int)first.Id > (int)second.Id ? 1 : -1;
		}
		return (int)first.Tier > (int)second.Tier ? -1 : 1;
	}
}
