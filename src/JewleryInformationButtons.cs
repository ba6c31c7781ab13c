/*
 * Single-button variant of the jewel details button block that only offers closing.
 */
using Data;

public class JewleryInformationButtons : DynamicControl
{
    private readonly EZData.Property<bool> _privateOneButtonModeProperty = new EZData.Property<bool>();

    public JewleryInformationButtons()
        : base("BuildingsPanel/Jewelry/JewelInfo/JewelryStoneDetailsButtonsBlock")
    {
        // Set in the constructor, before any controls are created, so the prefab starts in
        // one-button layout.
        OneButtonMode = true;
    }

    public EZData.Property<bool> OneButtonModeProperty
    {
        get { return this._privateOneButtonModeProperty; }
    }

    public bool OneButtonMode
    {
        get { return OneButtonModeProperty.GetValue(); }
        set { OneButtonModeProperty.SetValue(value); }
    }

    /// <summary>
    /// Plays the close sound and returns to the previous panel.
    /// </summary>
    public void CloseClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close");
        PanelManager.Back();
    }
}
