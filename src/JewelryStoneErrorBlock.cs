/*
 * Shows an error message from the "errorText" entry of its panel data. Its Click handler has an
 * empty body, so a button bound to it does nothing.
 */
using Data;
using EZData;
using UnityEngine;

internal class JewelryStoneErrorBlock : DynamicControl
{
    private readonly Property<string> _privateErrorTextProperty = new Property<string>();

    public JewelryStoneErrorBlock()
        : base("BuildingsPanel/Jewelry/JewelInfo/JewelryStoneErrorBlock")
    {
    }

    public Property<string> ErrorTextProperty
    {
        get { return _privateErrorTextProperty; }
    }

    public string ErrorText
    {
        get { return ErrorTextProperty.GetValue(); }
        set { ErrorTextProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Set once at creation from the panel data.
        ErrorText = Data.Get<string>("errorText");
    }

    public void Click()
    {
    }
}
