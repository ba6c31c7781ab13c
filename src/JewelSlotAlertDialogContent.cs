/*
 * Message body for the jewel slot alert. It shows the "text" value from its panel data and closes
 * the top panel on back.
 */
using Data;
using EZData;
using UnityEngine;

public class JewelSlotAlertDialogContent : DynamicControl
{
    private readonly Property<string> _privateInformationTextProperty = new Property<string>();

    public JewelSlotAlertDialogContent()
        : base("BuildingsPanel/Jewelry/Inlay/JewelSlotError")
    {
    }

    public Property<string> InformationTextProperty
    {
        get { return _privateInformationTextProperty; }
    }

    public string InformationText
    {
        get { return InformationTextProperty.GetValue(); }
        set { InformationTextProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Read once at creation, so later changes to the data do not update the label.
        InformationText = Data.Get<string>("text");
    }

    public void BackClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close");
        PanelManager.Back();
    }
}
