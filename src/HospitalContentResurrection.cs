/*
 * Builds and refreshes the hospital's resurrection tab: a title, an empty-state message, a scroll
 * of per-unit items, a heal block and a progress block, stacked in the order they are added. Each
 * refresh rebuilds the scroll from the user's resurrection units and, when a resurrection queue
 * exists for the city, from the queued units as well. The counts of these units are summed into a
 * shared available total. Sliders on the items report selections back, and each new value is
 * clamped against that total before the selections go to the heal block. Game-manager events
 * subscribed at the end of CreateControls trigger refreshes, and Clean removes those
 * subscriptions.
 */
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Subclasses supply the borders and separators. CreateControls calls the abstract Add methods at
/// fixed points, so whatever they add lands between the surrounding blocks.
/// </summary>
public abstract class HospitalContentResurrection : DynamicControl
{
    private Scroll _scroll;
    private HospitalResurrectionTitleBlock _hospitalResurrectionTitleBlock;
    private HospitalMessageBlock _hospitalMessageBlock;
    private HospitalResurrectBlock _hospitalResurrectBlock;
    private HospitalProgressContent _hospitalProgressContent;
    private HintControl _hint;

    /// <summary>
    /// These back IsHealingProperty and IsOverProperty so bound views can observe them.
    /// ChangeVisibilityHandler recomputes both on every refresh.
    /// </summary>
    private readonly Property<bool> _privateIsHealingProperty = new Property<bool>();
    private readonly Property<bool> _privateIsOverProperty = new Property<bool>();
    
    /// <summary>
    /// Counts ThumbPressChanged notifications with false that no true has yet matched. The scroll
    /// may move only while this is zero.
    /// </summary>
    private int _rolloverCounter;
    /// <summary>
    /// Sum of the counts passed to CreateListItem, plus the queued counts added for units that are
    /// both hurt and queued. UpdateControls resets it to zero at the start of each refresh.
    /// </summary>
    private int _availableUnitsNumber;
    /// <summary>
    /// Running total of the values in _selectedUnits, kept in step by UnitsValueChangeHandler.
    /// </summary>
    private int _selectedUnitsNumber;

    //Отсортированный лист юнитов, 4 уровень -> 3 уровень -> 2 уровень и т.д.
    private List<DictionaryInfo.Unit> _unitsSortingOrder;
    /// <summary>
    /// Both maps are keyed by unit id and rebuilt together in UpdateScroll. _selectedUnits starts
    /// each unit at 0 when its item is created.
    /// </summary>
    private Dictionary<UnitId, HospitalUnitResurrectionItem> _hospitalUnitItems;
    private Dictionary<UnitId, int> _selectedUnits;

    protected HospitalContentResurrection(string prefabName) : base(prefabName)
    {
    }

    protected abstract void AddTopBorder();
    protected abstract void AddSeparator();
    protected abstract void AddBottomBorder();
    protected abstract void AddScrollSeparator(DynamicControl layout);

    public Property<bool> IsHealingProperty
    {
        get { return _privateIsHealingProperty; }
    }

    public bool IsHealing
    {
        get { return IsHealingProperty.GetValue(); }
        set { IsHealingProperty.SetValue(value); }
    }
    
    public Property<bool> IsOverProperty
    {
        get { return _privateIsOverProperty; }
    }

    public bool IsOver
    {
        get { return IsOverProperty.GetValue(); }
        set { IsOverProperty.SetValue(value); }
    }
    
    public TabButton TabButton { get; set; }

    /// <summary>
    /// Hook called after each refresh with the message block and the scroll, so subclasses can
    /// rearrange them. The base does nothing.
    /// </summary>
    virtual protected void MessageVisibiliyChanged(DynamicControl message, DynamicControl scroll)
    {
        
    }

    protected override void CreateControls()
    {
        IsFlexibleWidth = IsFlexibleHeight = true;

        base.CreateControls();

        // The hint is stored in Data under "hint". UpdateScroll calls UpdateEvents on it after
        // every rebuild of the scroll.
        _hint = new HintControl(Instance.gameObject, 50);
        Data.Set("hint", _hint);

        // Created before any block is added, because the UpdateControls call at the end of this
        // method fills them.
        _hospitalUnitItems = new Dictionary<UnitId, HospitalUnitResurrectionItem>();
        _selectedUnits = new Dictionary<UnitId, int>();

        AddTopBorder();
        
        _hospitalResurrectionTitleBlock = new HospitalResurrectionTitleBlock();
        AddChild(_hospitalResurrectionTitleBlock);

        _hospitalMessageBlock = IoCSetup.Resolve<HospitalMessageBlock>(Language.Lazaret_Dialog.EmptyResurrectionTabText);
        AddChild(_hospitalMessageBlock);
        
        AddChild(new SpacingControl(0,7));

        _scroll = new Scroll();
        AddChild(_scroll);
        
        AddSeparator();
        
        _hospitalResurrectBlock = IoCSetup.Resolve<HospitalResurrectBlock>();
        _hospitalResurrectBlock.SelectAllUnitsChanged += SelectAllUnitsChangedHandler;
        _hospitalResurrectBlock.RemoveAllUnitsChanged += RemoveAllUnitsChangedHandler;
        AddChild(_hospitalResurrectBlock);

        _hospitalProgressContent = IoCSetup.Resolve<HospitalProgressContent>();
        _hospitalProgressContent.ChangeVisibility += ChangeVisibilityHandler;
        AddChild(_hospitalProgressContent);
        
        AddBottomBorder();
        
        // The queue key is stored only when a queue exists; otherwise no key is set here.
        if(DataHelper.GetResurrectionQueueData(Data.CityId)!=null)
            Data.Set("queueKey", DataHelper.GetResurrectionQueueData(Data.CityId).QueueKey);

        // Every dictionary unit is copied and sorted once. UpdateScroll walks this list, so items
        // always appear in this order.
        _unitsSortingOrder = new List<DictionaryInfo.Unit>();
        foreach (KeyValuePair<UnitId, DictionaryInfo.Unit> pair in CoreBase.Game.Dictionary.Units)
        {
            _unitsSortingOrder.Add(pair.Value);
        }
        
        // Higher tier comes first, then ascending id within a tier. A tier 4 unit precedes any
        // tier 3 unit, and among tier 3 units id 5 precedes id 7.
        _unitsSortingOrder.Sort((a, b) =>
            a.Tier == b.Tier
                ? (a.Id == b.Id ? 0 : (a.Id > b.Id ? 1 : -1))
                : (a.Tier > b.Tier ? -1 : 1)
        );
        
        // The first refresh runs before the event subscriptions below, which Clean removes again.
        UpdateControls();

        CoreBase.Game.BuildingManager.Changed += BuildingUpdateHandler;
        CoreBase.Game.UnitsManager.ResurrectionChanged += ResurrectionChangedHandler;
        CoreBase.Game.UnitsManager.ResurrectionQueueChanged += ResurrectionQueueChangedHandler;
    }

    public void UpdatePlusIcon()
    {
        if (TabButton == null)
            return;
        // The red plus shows while the user has at least one unit waiting for resurrection. A null
        // list counts as none.
        TabButton.IsRedPlusIcon = CoreBase.Game.User.ResurrectionUnits != null && CoreBase.Game.User.ResurrectionUnits.Count > 0;
    }

    public override void Clean()
    {
        base.Clean();

        if (_hint != null)
        {
            _hint.Clean();
        }
        
        CoreBase.Game.BuildingManager.Changed -= BuildingUpdateHandler;
        CoreBase.Game.UnitsManager.ResurrectionChanged -= ResurrectionChangedHandler;
        CoreBase.Game.UnitsManager.ResurrectionQueueChanged -= ResurrectionQueueChangedHandler;
    }

    /// <summary>
    /// Rebuilds everything from current game state. It returns early without touching anything when
    /// Data or its buildingData entry is missing.
    /// </summary>
    protected override void UpdateControls()
    {
        base.UpdateControls();

        if (Data == null)
            return;
        
        Data.BuildingData buildingData = Data.Get<Data.BuildingData>("buildingData");
        
        if (buildingData == null)
            return;
        
        //Если не существует данных об очереди лазарета то возможна полная настройка.
        bool isQueueListEmpty = DataHelper.GetResurrectionQueueData(Data.CityId) == null;

        // The totals are zeroed here and rebuilt by CreateListItem during UpdateScroll, so the
        // blocks below see this refresh's values.
        _availableUnitsNumber = 0;
        _selectedUnitsNumber = 0;

        _hospitalUnitItems.Clear();

        UpdateScroll(isQueueListEmpty);

        //Лист юнитов в лазарете пуст.
        bool isResurrectionListEmpty = CoreBase.Game.User.ResurrectionUnits.Count == 0;
        
        // Both blocks use the same two flags. The heal block shows only when there are units and
        // no queue; the progress block shows only while a queue exists.
        UpdateHealBlock(isQueueListEmpty, isResurrectionListEmpty);
        UpdateProgressBlock(isQueueListEmpty ,isResurrectionListEmpty);

        // The empty message shows only when there is neither a queue nor any unit to resurrect.
        _hospitalMessageBlock.Visible = isQueueListEmpty && isResurrectionListEmpty;
        MessageVisibiliyChanged(_hospitalMessageBlock, _scroll);
        // Recomputes IsHealing and IsOver after every rebuild.
        ChangeVisibilityHandler();
        UpdatePlusIcon();
    }
    
    /// <summary>
    /// Clears the scroll and all selection state, then adds one item per unit, following
    /// _unitsSortingOrder.
    /// </summary>
    private void UpdateScroll(bool isQueueListEmpty)
    {
        _scroll.CleanChilds();
        _scroll.ResetPosition(default(Vector2));
        _selectedUnits.Clear();
        _hospitalUnitItems.Clear();
        _selectedUnitsNumber = 0;
        
        AddScrollSeparator(_scroll);
        
        if (!isQueueListEmpty)
        {
            // Each unit that is both hurt and queued gets one item. Its maximum is raised by the
            // queued count and its slider is preset to that count. Units that are only queued get
            // an item sized and preset to the queued count. Example: 3 hurt and 2 queued gives a
            // maximum of 5 with 2 selected, and adds 5 to the available total.
            Dictionary<UnitId, int> queuesUnitsList = DataHelper.GetResurrectionQueueData(Data.CityId).Units;

            //Добавляем юнитов, которые в лазарете и очереди
            foreach (DictionaryInfo.Unit unit in _unitsSortingOrder)
            {
                if (CoreBase.Game.User.ResurrectionUnits.ContainsKey(unit.Id))
                {
                    CreateListItem(unit.Id, CoreBase.Game.User.ResurrectionUnits[unit.Id]);

                    // Units that are not in the queue keep their plain item with nothing
                    // preselected.
                    if (!queuesUnitsList.ContainsKey(unit.Id) || _hospitalUnitItems[unit.Id] == null)
                        continue;

                    _hospitalUnitItems[unit.Id].MaxRecoverUnitsNumber += queuesUnitsList[unit.Id];
                    _availableUnitsNumber += queuesUnitsList[unit.Id];
                    _hospitalUnitItems[unit.Id].Slider.SetSelectedCount(queuesUnitsList[unit.Id]);
                }
                else if (queuesUnitsList.ContainsKey(unit.Id))
                {
                    CreateListItem(unit.Id, queuesUnitsList[unit.Id]);
                    _hospitalUnitItems[unit.Id].Slider.SetSelectedCount(queuesUnitsList[unit.Id]);
                }
            }
        }
        else
        {
            //Добавляем юнитов, которые в лазарете
            foreach (DictionaryInfo.Unit unit in _unitsSortingOrder)
            {
                // Without a queue, only hurt units are listed, each starting with nothing
                // selected.
                if (!CoreBase.Game.User.ResurrectionUnits.ContainsKey(unit.Id))
                    continue;

                CreateListItem(unit.Id, CoreBase.Game.User.ResurrectionUnits[unit.Id]);
            }
        }
        
        _scroll.Update();
        _hint.UpdateEvents();
    }
    
    private void UpdateProgressBlock(bool isQueueListEmpty, bool isResurrectionListEmpty)
    {
        if (isQueueListEmpty && isResurrectionListEmpty)
        {
            _hospitalProgressContent.Visible = false;
            return;
        }
        
        _hospitalProgressContent.Visible = !isQueueListEmpty;
    }

    /// <summary>
    /// Besides setting visibility, this pushes the current selections and available total into the
    /// resurrect block, but only when no queue exists.
    /// </summary>
    private void UpdateHealBlock(bool isQueueListEmpty, bool isResurrectionListEmpty)
    {
        //Не показываем блок если нет юнитов
        if (isQueueListEmpty && isResurrectionListEmpty)
        {
            _hospitalResurrectBlock.Visible = false;
            return;
        }
        
        _hospitalResurrectBlock.Visible = isQueueListEmpty;

        if (isQueueListEmpty)
        {
            _hospitalResurrectBlock.UpdateBlock(_selectedUnits, _availableUnitsNumber);
        }
    }
    
    /// <summary>
    /// Replaces this unit's previous selection in the running total. The new value is clamped so
    /// the total stays within _availableUnitsNumber, and the item's limit flag records whether
    /// clamping happened. Example: available 10, total 7 of which 2 are this unit, new value 6. The
    /// total drops to 5; 5 plus 6 exceeds 10, so the value becomes 5, IsLimit is set, and the total
    /// ends at 10.
    /// </summary>
    private void UnitsValueChangeHandler(UnitId unitId, int value)
    {
        _selectedUnitsNumber -= _selectedUnits[unitId];
        
        var availableUnitsNumber = _availableUnitsNumber;
        if (_selectedUnitsNumber + value > availableUnitsNumber)
        {
            value = availableUnitsNumber - _selectedUnitsNumber;
            _hospitalUnitItems[unitId].IsLimit = true;
        }
        else
        {
            _hospitalUnitItems[unitId].IsLimit = false;
        }
        _selectedUnits[unitId] = value;
        _selectedUnitsNumber += _selectedUnits[unitId];
        
        // The heal block is then refreshed with the new selections.
        bool isQueueListEmpty = DataHelper.GetResurrectionQueueData(Data.CityId) == null;
        bool isResurrectionListEmpty = _scroll.ChildCount == 0;
        UpdateHealBlock(isQueueListEmpty, isResurrectionListEmpty);
    }

    /// <summary>
    /// Ignored while a queue exists. Otherwise fills items greedily in the dictionary's enumeration
    /// order. Each item whose maximum fits in what remains is set to its maximum, and the first
    /// that does not fit gets the remainder. Example: 10 available with maximums 4 then 8 gives 4
    /// and 6, and any later item with a nonzero maximum gets 0.
    /// </summary>
    public void SelectAllUnitsChangedHandler()
    {
        if (DataHelper.GetResurrectionQueueData(Data.CityId) != null)
            return;

        var availableUnitsNumber = _availableUnitsNumber;
        foreach (KeyValuePair<UnitId, HospitalUnitResurrectionItem> item in _hospitalUnitItems)
        {
            if (item.Value.MaxRecoverUnitsNumber <= availableUnitsNumber)
            {
                item.Value.Slider.SetMaxSliderValue();
                availableUnitsNumber -= item.Value.MaxRecoverUnitsNumber;
                continue;
            }

            item.Value.Slider.SetSelectedCount(availableUnitsNumber);
            availableUnitsNumber = 0;
        }
    }

    /// <summary>
    /// Like select-all, this is ignored while a queue exists.
    /// </summary>
    private void RemoveAllUnitsChangedHandler()
    {
        //Очищаем слайдер если исцеление нажата кнопка отмены добавления юнитов
        if (DataHelper.GetResurrectionQueueData(Data.CityId) != null)
            return;

        foreach (KeyValuePair<UnitId, HospitalUnitResurrectionItem> unitItem in _hospitalUnitItems)
        {
            unitItem.Value.Slider.ClearSelected();
        }
    }

    /// <summary>
    /// Applies saved selections to matching items. Unit ids without an item are skipped, and a
    /// value above an item's maximum is capped at that maximum.
    /// </summary>
    private void SelectUnitsFromPanelData(Dictionary<UnitId, int> selectedUnits)
    {
        foreach (KeyValuePair<UnitId, int> item in selectedUnits)
        {
            if (!_hospitalUnitItems.ContainsKey(item.Key))
                continue;

            if (item.Value <= _hospitalUnitItems[item.Key].MaxRecoverUnitsNumber)
            {
                _hospitalUnitItems[item.Key].Slider.SetSelectedCount(item.Value);
            }
            else
            {
                _hospitalUnitItems[item.Key].Slider.SetMaxSliderValue();
            }
        }
    }

    /// <summary>
    /// IsHealing follows whether a queue exists. IsOver also needs both the speed-up panel and any
    /// alert dialog to be closed, and it decides which progress block is shown.
    /// </summary>
    private void ChangeVisibilityHandler()
    {
        bool isBuildQueueEmpty = (DataHelper.GetResurrectionQueueData(Data.CityId) == null);

        bool isPanelClosed = PanelManager.Instance.GetPanel<HospitalSpeedupPanel>() == null &&
                             PanelManager.Instance.GetPanel<AlertDialog>() == null;

        IsHealing = !isBuildQueueEmpty;
        IsOver = isPanelClosed && !isBuildQueueEmpty;
        _hospitalProgressContent.SetVisibility(IsOver);
    }

    /// <summary>
    /// Building changes are not filtered by city, unlike the two resurrection events.
    /// </summary>
    private void BuildingUpdateHandler(UpdateTypes type, int cityId, List<string> list)
    {
        UpdateControls();
        Update();
    }
    
    private void ResurrectionChangedHandler(UpdateTypes type, int cityId, List<UnitId> unitsList)
    {
        if (cityId != Data.CityId)
            return;

        UpdateControls();
    }
    
    private void ResurrectionQueueChangedHandler(UpdateTypes type, int cityId, List<string> queueList)
    {
        if (cityId != Data.CityId)
            return;

        // IsOver is set here, but UpdateControls recomputes it through ChangeVisibilityHandler.
        IsOver = (DataHelper.GetResurrectionQueueData(Data.CityId) != null);
        
        UpdateControls();
    }

    /// <summary>
    /// Two false reports followed by one true leave the counter at 1, so the scroll stays locked. A
    /// true while the counter is already 0 keeps it at 0.
    /// </summary>
    private void ScrollAllowHandler(bool value)
    {
        if (_scroll == null)
            return;

        if (value == false)
        {
            _rolloverCounter++;
        }
        else if (_rolloverCounter > 0)
        {
            _rolloverCounter--;
        }
        else
        {
            _rolloverCounter = 0;
        }
        _scroll.AllowScroll = (_rolloverCounter == 0);
    }

    /// <summary>
    /// Duplicate unit ids are ignored. The item's count is added to the available total. The value
    /// handler is attached only after the selection entry exists, since the handler reads
    /// _selectedUnits[unitId].
    /// </summary>
    private void CreateListItem(UnitId unitId, int count)
    {
        if (_hospitalUnitItems.ContainsKey(unitId))
            return;

        var healUnitItem = IoCSetup.Resolve<HospitalUnitResurrectionItem>(unitId, count);
        healUnitItem.ThumbPressChanged += ScrollAllowHandler;
        _scroll.AddChild(healUnitItem);
        _selectedUnits.Add(unitId, 0);
        _hospitalUnitItems.Add(unitId, healUnitItem);
        _availableUnitsNumber += count;
        healUnitItem.UnitsValueChanged += UnitsValueChangeHandler;
    }
}
