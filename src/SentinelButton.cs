/*
 * A button that runs the given callback on click only while Enabled is true. Its text and enabled
 * flag are bindable properties.
 */
using System;


/// <summary>
/// Sentinel Button  item
/// </summary>
public class SentinelButton : DynamicControl
{
    private readonly Action _callBack;

    #region Constructor

    /// <summary>
    /// A null or empty prefab falls back to the default sentinel button prefab path.
    /// </summary>
    public SentinelButton(Action callBack, string name, bool isEnabled, string prefab = "")
        : base(string.IsNullOrEmpty(prefab)
                   ? "BuildingsPanel/Sentinel/SearchTab/Item/Buttons/SentinelButton"
                   : prefab)
    {
        _callBack = callBack;
        ButtonText = name;
        Enabled = isEnabled;
    }

    #endregion

    #region Properties

    private readonly EZData.Property<string> _privateButtonTextProperty = new EZData.Property<string>();
    /// <summary>
    /// Button Text
    /// </summary>
    public EZData.Property<string> ButtonTextProperty
    {
        get { return _privateButtonTextProperty; }
    }
    /// <summary>
    /// Button Text
    /// </summary>
    public string ButtonText
    {
        get { return ButtonTextProperty.GetValue(); }
        set { ButtonTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateEnabledProperty = new EZData.Property<bool>();
    /// <summary>
    /// Button enabled state
    /// </summary>
    public EZData.Property<bool> EnabledProperty
    {
        get { return _privateEnabledProperty; }
    }
    /// <summary>
    /// Button enabled state
    /// </summary>
    public bool Enabled
    {
        get { return EnabledProperty.GetValue(); }
        set { EnabledProperty.SetValue(value); }
    }

    #endregion

    #region Callbacks

    public void OnButtonClick()
    {
        // Clicks on a disabled button are ignored. An enabled button needs a non-null callback, or
        // the call throws.
        if (Enabled)
        {
            _callBack();
        }
    }

    #endregion
}
