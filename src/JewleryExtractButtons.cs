/*
 * Buttons for taking a jewel out of an armor slot. The red button is labelled for removal.
 * Clicking it copies the armor, hero flag, jewel, slot and class into new panel data, closes this
 * panel and opens the extraction item purchase panel with that data.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class JewleryExtractButtons : DynamicControl
{
    private readonly Property<bool> _privateOneButtonModeProperty = new Property<bool>();

    private readonly Property<string> _privateRedButtonLabelProperty = new Property<string>();

    public JewleryExtractButtons()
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

    protected override void CreateControls()
    {
        base.CreateControls();
        UpdateState();
    }

    /// <summary>
    /// Sets the two-button layout and the remove label. The jewel and button are looked up, but the
    /// button's enabled state is not changed here.
    /// </summary>
    private void UpdateState()
    {
        var button = Instance.transform.Find("TwoButtons/RedButton/Enabled").GetComponent<UIButton>();
        OneButtonMode = false;
        RedButtonLabel = Language.Jewellery_Dialog.BtnRemove;

        var jewel = GetData<DictionaryInfo.Jewel>("jewel");
    }

    public void CloseClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close");
        PanelManager.Back();
    }

    public void RedBtnClick()
    {
        var armorData = GetData<ArmorData>("armorData");
        var isHeroArmor = GetData<bool>("heroArmor");
        var jewelSlot = GetData<int>("jewelSlot");
        var jewel = GetData<DictionaryInfo.Jewel>("jewel");
        var classType = GetData<MaterialClassType>("class");

        // These keys match what JewerlyExctractionShopDescriptionBlock reads from its data.
        var panelData = new PanelData();
        panelData.Set("armorData", armorData);
        panelData.Set("heroArmor", isHeroArmor);
        panelData.Set("jewel", jewel);
        panelData.Set("jewelSlot", jewelSlot);
        panelData.Set("class", classType);
        SoundManager.Instance.PlaySoundByName("click_base");
        // The current panel closes before the purchase panel opens, so it replaces this one on the
        // panel stack.
        PanelManager.Back();
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<BuyJewerlyExtractionItemPanel>(), panelData);
    }
}
