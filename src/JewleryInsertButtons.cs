/*
 * Buttons for inlaying a jewel into an armor slot. UpdateState enables the insert button unless
 * the jewel's class exceeds the armor's class or the armor already holds a jewel of the same type.
 * Clicking sends the insert request once and subscribes to the server's waiting event. That event
 * closes two panels and clears the click guard.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class JewleryInsertButtons : DynamicControl
{
    private readonly Property<bool> _privateOneButtonModeProperty = new Property<bool>();
    private readonly Property<string> _privateRedButtonLabelProperty = new Property<string>();
    private readonly Property<bool> _privateRedButtonEnabledProperty = new Property<bool>();
    /// <summary>
    /// Set on the first red click and cleared in OnWaiting, so repeated clicks send one request per
    /// round.
    /// </summary>
    private bool _redClicked;

    public JewleryInsertButtons()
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
        UpdateState();
    }

    private void UpdateState()
    {
        var button = Instance.transform.Find("TwoButtons/RedButton/Enabled").GetComponent<UIButton>();
        OneButtonMode = false;
        RedButtonLabel = Language.Jewellery_Dialog.BtnInsert;
        // Starts enabled; either check below can disable it and return.
        RedButtonEnabled = true;
        var armorData = GetData<ArmorData>("armorData");

        var classType = GetData<MaterialClassType>("class");
        var jewelType = GetData<int>("jewelType");

        // Compares enum values, so a jewel class ranked above the armor's class is rejected.
        if (classType > armorData.ClassType)
        {
            RedButtonEnabled = false;
            button.isEnabled = false;
            return;
        }
        // One existing jewel of the same type on the armor is enough to block insertion.
        foreach (var jewel in armorData.Jewels)
        {
            if (jewel.JewelryType != jewelType) continue;
            RedButtonEnabled = false;
            button.isEnabled = false;
            return;
        }
    }

    public void CloseClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close");
        PanelManager.Back();
    }

    public void RedBtnClick()
    {
        if (_redClicked)
            return;
        _redClicked = true;
        SoundManager.Instance.PlaySoundByName("gem_inlay");
        var armorData = GetData<ArmorData>("armorData");
        var isHeroArmor = GetData<bool>("heroArmor");
        var jewelSlot = GetData<int>("jewelSlot");

        // Reads the "classType" key, while UpdateState reads "class".
        var classType = GetData<MaterialClassType>("classType");
        var jewelType = GetData<int>("jewelType");

        CoreBase.Server.Craft.InsertJewel(CoreBase.Game.User.CurrentCityId, isHeroArmor, armorData.Key, armorData.SlotId, jewelSlot, classType, jewelType);
        // Subscribed after the request is sent; OnWaiting removes itself on its first call, so it
        // handles only one event.
        Server.BasePlugin.Waiting += OnWaiting;
    }

    private void OnWaiting(string v1, CommandWaitingType v2, int v3)
    {
        // Unsubscribes before navigating so a later waiting event does not close more panels.
        Server.BasePlugin.Waiting -= OnWaiting;
        // Two Back calls close this panel and the one beneath it.
        PanelManager.Back();
        PanelManager.Back();
        _redClicked = false;
    }
}
