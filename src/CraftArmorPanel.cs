/*
 * Shows the crafting screen for one armor item taken from the panel data. It fills four material
 * slots with the best classes the user owns and totals the owned classes. Both are passed to the
 * material-select block and the bottom block, which show them as percentages. CreateControls
 * builds the blocks, subscribes to CraftManager events, then replays the current craft queue so
 * that a craft already running gets its progress layer at once. Clicking a slot opens a
 * SelectMaterialDialog on the background, and that dialog closes through the same BackClickEvent
 * used to leave the panel. Clean must undo every subscription made in CreateControls.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Панель крафта брони.
/// </summary>
public class CraftArmorPanel : CaptionPanel
{
    protected int _buildingId;
    DictionaryInfo.Armor _armor;
    CraftArmorSelectMaterialBlock _armorSelect;
    CraftArmorBottomBlock _armorBottom;
    /// <summary>
    /// Maps each slot to its chosen material. SelectMaxMaterials rebuilds it from scratch and
    /// always ends with exactly slots One to Four filled. The same instance is passed to both
    /// blocks' UpdatePercentage.
    /// </summary>
    private readonly Dictionary<MaterialSlot, CraftSelectedMaterial> _selectedMaterials = 
        new Dictionary<MaterialSlot, CraftSelectedMaterial>();
    /// <summary>
    /// Total owned count per material class, summed over the materials the armor needs that the
    /// user owns; UpdateItem rebuilds it.
    /// </summary>
    private readonly Dictionary<MaterialClassType, int> _enabledMaterials = new Dictionary<MaterialClassType, int>();

    private BackgroundControl _background;

    /// <summary>
    /// Non-null only while the material choice dialog is open; ClickEvent and BackClickEvent use it
    /// to tell which mode the panel is in.
    /// </summary>
    private SelectMaterialDialog _selectMaterial;

    public CraftArmorPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _buildingId = 9;
        AddTopBorderControl();       //Строим верхнюю плашку панели. В дочерних классах метод перекрывается.
        DontCleanPanel = true;
        _armor = Data.Get<DictionaryInfo.Armor>("armor");
        Data.Get<bool>("showProgress");

        Caption = GetPanelCaption();

        // The blocks must exist before slot data is pushed into them below and before
        // _armorSelect.ClickEvent is subscribed.
        AddBlocks();

        SelectMaxMaterials();
        UpdateItem();

        _armorSelect.UpdatePercentage(_selectedMaterials, _enabledMaterials);
        _armorBottom.UpdatePercentage(_selectedMaterials);

        CoreBase.Game.CraftManager.CraftChanged += CraftChageHandler;
        CoreBase.Game.CraftManager.MaterialChanged += CraftManagerOnMaterialChanged;
        CoreBase.Game.CraftManager.ArmorChanged += ArmorChangedHandler;

        _armorSelect.ClickEvent += ClickEvent;
        CaptionControl.BackClickEvent += BackClickEvent;

        // Runs last, after the handlers are attached and _background exists, because it feeds each
        // queued craft through CraftChageHandler as an Add.
        CheckCraft();
    }

    /// <summary>
    /// Заголовок панели.
    /// </summary>
    protected virtual string GetPanelCaption()
    {
        return Language.BuildingInfo.Building + ": " + DataHelper.GetBuildingName(_buildingId, 0);
    }

    /// <summary>
    /// Добавляем верхнюю плашку панели.
    /// </summary>
    protected virtual void AddTopBorderControl()
    {
     
    }

    private void ArmorChangedHandler(UpdateTypes type, Data.ArmorData data)
    {
        switch (type)
        {
            case UpdateTypes.Update:
                {
                    // Events for other armor are ignored. Only the Update type sets a result;
                    // other types do nothing.
                    if (_armor.Id != data.Id)
                        return;
                    _armorSelect.SetResult(data);
                }
                break;
        }
    }

    /// <summary>
    /// Обновляем иконки выбраных материалов.
    /// </summary>
    private void CraftManagerOnMaterialChanged()
    {
        SelectMaxMaterials();
        UpdateItem();
        _armorSelect.UpdatePercentage(_selectedMaterials, _enabledMaterials);
        _armorBottom.UpdatePercentage(_selectedMaterials);
    }

    /// <summary>
    /// Проверка, идет ли крафт этого предмета?
    /// Создание иконки на прогресс баре.
    /// </summary>
    private void CheckCraft()
    {
        foreach (var item in CoreBase.Game.User.CraftQueue)   //проверяем очередь крафтов.
        {
            // Each queue entry is treated as newly added. AddProgress filters by armor id and
            // ignores entries once a layer exists, so at most one layer is shown.
            CraftChageHandler(UpdateTypes.Add, item.Key);
        }
    }

    private void BackClickEvent()
    {
        // With no dialog open, the back button leaves the panel; otherwise it only closes the
        // dialog and restores the panel caption.
        if (_selectMaterial == null)
        {
            CaptionControl.BackClickEvent -= BackClickEvent;
            CaptionControl.CloseClickEvent -= BackClickEvent;
            SoundManager.Instance.PlaySoundByName("window_close", false, String.Empty);
            PanelManager.Back();
        }
        else
        {
            // The dialog is unhooked, detached, cleaned and cleared, so the next slot click can
            // open a new one.
            _selectMaterial.MaterialSelected -= MaterialSelected;
            _background.RemoveChild(_selectMaterial);
            _selectMaterial.Clean();
            _selectMaterial = null;
            Caption = GetPanelCaption();
        }
    }

    private void ClickEvent(MaterialSlot slot, Dictionary<MaterialSlot, CraftSelectedMaterial> selected)
    {
        // Only one dialog at a time; further slot clicks are ignored until it closes.
        if (_selectMaterial != null)
            return;
        _selectMaterial = IoCSetup.Resolve<SelectMaterialDialog>(slot, selected);
        _selectMaterial.MaterialSelected += MaterialSelected;
        Caption = Language.Forge_Dialog.ChoiceOfMaterialType;
        _background.AddChild<SelectMaterialDialog>(_selectMaterial);
    }

    private void MaterialSelected()
    {
        // Refreshes both blocks' percentages from the current slot data, then closes the dialog
        // through the same path as the back button.
        _armorSelect.UpdatePercentage(_selectedMaterials, _enabledMaterials);
        _armorBottom.UpdatePercentage(_selectedMaterials);
        BackClickEvent();
    }

    public override void Clean()
    {
        // CaptionControl may be null when Clean runs, so its handlers are removed only when it
        // exists.
        if (CaptionControl != null)
        {
            CaptionControl.BackClickEvent -= BackClickEvent;
            CaptionControl.CloseClickEvent -= BackClickEvent;
        }
        CoreBase.Game.CraftManager.MaterialChanged -= CraftManagerOnMaterialChanged;
        CoreBase.Game.CraftManager.CraftChanged -= CraftChageHandler;
        CoreBase.Game.CraftManager.ArmorChanged -= ArmorChangedHandler;
        _armorSelect.ClickEvent -= ClickEvent;
        if (_selectMaterial != null)
        {
            _selectMaterial.MaterialSelected -= MaterialSelected;
        }
        // The progress layer is removed before base.Clean runs.
        RemoveProgress();

        base.Clean();

    }

    private void CraftChageHandler(UpdateTypes type, string key)
    {
        switch (type)   //ловим обновления крафта.
        {
            case UpdateTypes.Add:
                // AddProgress builds a layer only for this armor, but the select block's result is
                // cleared for any added craft.
                AddProgress(key);
                _armorSelect.ClearResult();
                break;
            case UpdateTypes.Update:
                break;

            case UpdateTypes.Remove:
                // Any removal drops the progress layer whatever its key, then recomputes slots and
                // totals and refreshes both blocks as CreateControls does.
                RemoveProgress();
                SelectMaxMaterials();
                UpdateItem();
                _armorSelect.UpdatePercentage(_selectedMaterials, _enabledMaterials);
                _armorBottom.UpdatePercentage(_selectedMaterials);
                break;
        }
    }

    /// <summary>
    /// Добавляет анимацию.
    /// </summary>
    private void AddProgress(string key)
    {
        // Skips when a layer is already shown or the queued item is another armor. The key must
        // exist in CraftQueue, since the indexer is read directly.
        if (_progressLayer != null || CoreBase.Game.User.CraftQueue[key].Id != _armor.Id)
            return;

        // The layer is sized from this panel's PreferableSize and placed on the same background as
        // the blocks.
        _progressLayer = IoCSetup.Resolve<CraftProgressLayer>(CoreBase.Game.User.CraftQueue[key], PreferableSize);

        _background.AddChild<CraftProgressLayer>(_progressLayer);

        Update();
    }

    private CraftProgressLayer _progressLayer;

    /// <summary>
    /// Убрать анимацию.
    /// </summary>
    private void RemoveProgress()
    {
        if (_progressLayer == null)
            return;

        _background.RemoveChild(_progressLayer);
        _progressLayer.Clean();
        _progressLayer = null;
    }

    /// <summary>
    /// Нахождение тех материалов, что нужны для крафта.
    /// Необходимы для расчета на кнопке красиво.
    /// </summary>
    private void SelectMaxMaterials()
    {
        // Starts empty so that AddSelectedMaterial fills from slot One on every rebuild.
        _selectedMaterials.Clear();
        var olds = _armor.MaterialSimplePrices;
        var mats = CoreBase.Game.User.Materials;
        foreach (KeyValuePair<int, DictionaryInfo.MaterialSimplePrice> p in olds)
        {
            if (mats.ContainsKey(p.Value.MaterialId))
            {
                // Each required unit gets its own slot. For a price of 2 units,
                // GetMaxQualityMaterial is asked twice, and because it counts slots already
                // filled, the second unit falls back to a lower class once the best one runs out.
                for (int i = 0; i < p.Value.Value; i++)
                {
                    var type = GetMaxQualityMaterial(mats[p.Value.MaterialId]);
                    // Undefined means no owned class of this material has units left, so the slot
                    // is still taken with count 0 and present false.
                    if (type != MaterialClassType.Undefined)
                        AddSelectedMaterial(p.Value.MaterialId, type, 1, true, true);
                    else
                        AddSelectedMaterial(p.Value.MaterialId, MaterialClassType.Undefined, 0, true, false);
                }
            }
            else
            {
                for (int i = 0; i < p.Value.Value; i++)
                {
                    // Materials the user has none of still take their slots, marked as not
                    // present.
                    AddSelectedMaterial(p.Value.MaterialId, MaterialClassType.Undefined, 0, true, false);
                }
            }
        }
        if (_selectedMaterials.Count < 4)//Меньше 4 слотов.
        {
            // Pads to exactly four slots with empty, disabled entries; any units past four were
            // already dropped by AddSelectedMaterial.
            for (int i = _selectedMaterials.Count; i < 4; i++)
            {
                AddSelectedMaterial(0, MaterialClassType.Undefined, 0, false, true);
            }
        }
    }

    /// <summary>
    /// Puts the entry in the first free slot from One to Four; when all four are taken, the call
    /// does nothing.
    /// </summary>
    private void AddSelectedMaterial(int id, MaterialClassType classType, int count, bool enabled, bool present)
    {
        if (!_selectedMaterials.ContainsKey(MaterialSlot.One))
            _selectedMaterials.Add(MaterialSlot.One, new CraftSelectedMaterial(id, classType, count, enabled, present));
        else if (!_selectedMaterials.ContainsKey(MaterialSlot.Two))
            _selectedMaterials.Add(MaterialSlot.Two, new CraftSelectedMaterial(id, classType, count, enabled, present));
        else if (!_selectedMaterials.ContainsKey(MaterialSlot.There))
            _selectedMaterials.Add(MaterialSlot.There, new CraftSelectedMaterial(id, classType, count, enabled, present));
        else if (!_selectedMaterials.ContainsKey(MaterialSlot.Four))
            _selectedMaterials.Add(MaterialSlot.Four, new CraftSelectedMaterial(id, classType, count, enabled, present));
    }

    /// <summary>
    /// Returns the class with the highest enum value whose owned count exceeds the slots already
    /// holding this material in that class, or Undefined if there is none. For example, with one
    /// unit owned in each of two classes, the first call returns the higher class. The second call,
    /// with that class already used once, returns the lower class.
    /// </summary>
    private MaterialClassType GetMaxQualityMaterial(Data.MaterialData data)
    {
        var maxType = MaterialClassType.Undefined;
        foreach (var it in data.Classes)
        {
            int count = 0;
            foreach (KeyValuePair<MaterialSlot, CraftSelectedMaterial> ed in _selectedMaterials)
            {
                if (ed.Value.ClassType == it.Key && ed.Value.MaterialId == data.MaterialId)
                    count++;
            }
            if (it.Key > maxType && count < it.Value)
            {
                maxType = it.Key;
            }
        }

        return maxType;
    }

    private void UpdateItem()
    {
        // Counts are added per class across the needed materials. Owning 2 of a class in one
        // material and 3 of the same class in another gives 5.
        _enabledMaterials.Clear();
        var needs = _armor.MaterialSimplePrices;
        var mats = CoreBase.Game.User.Materials;
        foreach (KeyValuePair<int, DictionaryInfo.MaterialSimplePrice> p in needs)
        {
            if (mats.ContainsKey(p.Value.MaterialId))
            {
                foreach (var item in mats[p.Value.MaterialId].Classes)
                {
                    if (!_enabledMaterials.ContainsKey(item.Key))
                    {
                        _enabledMaterials.Add(item.Key, item.Value);
                    }
                    else
                    {
                        _enabledMaterials[item.Key] += item.Value;
                    }
                }
            }
        }
    }

    private void AddBlocks()
    {
        // The background is created first because the blocks, the progress layer and the material
        // dialog are all added to it.
        _background = AddChild<BackgroundControl>();
        _armorSelect = IoCSetup.Resolve<CraftArmorSelectMaterialBlock>(_armor);
        _armorBottom = IoCSetup.Resolve<CraftArmorBottomBlock>(_armor);
        _background.AddChild<CraftArmorSelectMaterialBlock>(_armorSelect);
        _background.AddChild(_armorBottom);
        Update();
    }
}
