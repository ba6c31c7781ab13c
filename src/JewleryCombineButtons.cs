/*
 * Fuse buttons for the jewel details view. The red button is enabled only when the user owns at
 * least four of the selected jewel and class, the jewelry building's level allows the next
 * quality, the jewel craft queue is empty and the class is not Legendary. The state is re-checked
 * on each jewel or jewel-craft event until Clean unsubscribes. Clicking fuse closes this panel and
 * hands the jewel, class and a count capped at four to the building panel's combination tab.
 */
using System;
using System.Linq;
using Data;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class JewleryCombineButtons : DynamicControl
{
    private readonly Property<bool> _privateOneButtonModeProperty = new Property<bool>();

    private readonly Property<string> _privateRedButtonLabelProperty = new Property<string>();

    private readonly Property<bool> _privateRedButtonEnabledProperty = new Property<bool>();

    public JewleryCombineButtons()
        : base("BuildingsPanel/Jewelry/JewelInfo/JewelryStoneDetailsButtonsBlock")
    {
    }

    public Property<bool> OneButtonModeProperty
    {
        get { return _privateOneButtonModeProperty; }
    }

    public bool OneButtonMode
    {
        get { return OneButtonModeProperty.GetValue(); }
        set { OneButtonModeProperty.SetValue(value); }
    }

    public Property<string> RedButtonLabelProperty
    {
        get { return _privateRedButtonLabelProperty; }
    }

    public string RedButtonLabel
    {
        get { return RedButtonLabelProperty.GetValue(); }
        set { RedButtonLabelProperty.SetValue(value); }
    }

    public Property<bool> RedButtonEnabledProperty
    {
        get { return _privateRedButtonEnabledProperty; }
    }

    public bool RedButtonEnabled
    {
        get { return RedButtonEnabledProperty.GetValue(); }
        set { RedButtonEnabledProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        CoreBase.Game.CraftManager.JewelCraftChanged += CraftManagerOnJewelCraftChanged;
        CoreBase.Game.CraftManager.JewelChanged += CraftManagerOnJewelChanged;
        UpdateState();
    }

    public override void Clean()
    {
        CoreBase.Game.CraftManager.JewelCraftChanged -= CraftManagerOnJewelCraftChanged;
        CoreBase.Game.CraftManager.JewelChanged -= CraftManagerOnJewelChanged;
        base.Clean();
    }

    private void UpdateState()
    {
        // The prefab's UIButton is toggled directly as well as through RedButtonEnabled, so both
        // the component and the bound property reflect the state.
        var button = Instance.transform.Find("TwoButtons/RedButton/Enabled").GetComponent<UIButton>();
        OneButtonMode = false;

        RedButtonLabel = Language.Common.btnFuse;
        var enable = true;
        var buildingData = GetJewelryBuilding();

        var materialClassType = GetData<MaterialClassType>("class");
        var jewel = GetData<DictionaryInfo.Jewel>("jewel");
        // Only disables when the user has an entry below four; with no entry for this jewel or
        // class the check leaves the button enabled.
        if (CoreBase.Game.User.Jewels.ContainsKey(jewel.Id))
            if (CoreBase.Game.User.Jewels[jewel.Id].Classes.ContainsKey(materialClassType))
                if (CoreBase.Game.User.Jewels[jewel.Id].Classes[materialClassType] < 4)
                    enable = false;
        // The building's level bonus must reach the class value plus one; for a class with enum
        // value 2, a JewelryMaxQuality bonus of 3 or more passes. A level missing from the table
        // also disables fusing.
        if (!buildingData.Building.Levels.ContainsKey(buildingData.Level) || buildingData.Building.Levels[buildingData.Level].Bonuses[DictionaryInfo.BuildingBonusType.JewelryMaxQuality] < (int) (materialClassType + 1))
            enable = false;
        // Any jewel craft in progress blocks a new fusion.
        if (CoreBase.Game.User.JewelCraftQueue.Count > 0)
            enable = false;

        if (materialClassType == MaterialClassType.Legendary) enable = false;
        button.isEnabled = enable;
        RedButtonEnabled = enable;
    }

    private void CraftManagerOnJewelChanged()
    {
        UpdateState();
    }

    private void CraftManagerOnJewelCraftChanged(UpdateTypes type, string data)
    {
        UpdateState();
    }

    public void CloseClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close");
        PanelManager.Back();
    }


    public void RedBtnClick()
    {
        var materialClassType = GetData<MaterialClassType>("class");
        var jewel = GetData<DictionaryInfo.Jewel>("jewel");
        // The "count" panel value is used only when the user has no entry for this jewel and
        // class; otherwise it becomes min(4, owned), so owning 7 gives 4 and owning 2 gives 2.
        var count = GetData<int>("count");
        if (CoreBase.Game.User.Jewels.ContainsKey(jewel.Id))
            if (CoreBase.Game.User.Jewels[jewel.Id].Classes.ContainsKey(materialClassType))
                count = Mathf.Min(4, CoreBase.Game.User.Jewels[jewel.Id].Classes[materialClassType]);

        SoundManager.Instance.PlaySoundByName("click_base");
        // Back must run first so the ActivePanel read next is the one underneath.
        PanelManager.Back();

        var panel = PanelManager.Instance.ActivePanel as BuildingPanel;
        if (panel == null)
            return;
        // Tab index 1 is taken to be the combination tab; if that tab is not a
        // JewelryCombintionContent, nothing is selected.
        panel.SetTab(1);

        var tab = panel.GetTabByIndex(1) as JewelryCombintionContent;
        if (tab != null)
            tab.SelectJewel(jewel.Id, materialClassType, count);
    }

    /// <summary>
    /// Returns the first building of Jewelry type in the current city, or null when there is none.
    /// </summary>
    private BuildingData GetJewelryBuilding()
    {
        return CoreBase.Game.User.CurrentCity.Buildings
            .Where(item => item.Value.Building.Type == DictionaryInfo.BuildingType.Jewelry)
            .Select(item => item.Value)
            .FirstOrDefault();
    }
}
