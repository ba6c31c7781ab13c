/*
 * Shows a fixed localized hint text above the push notification settings and reports a size that
 * follows how tall that text renders.
 */
using EZData;
using UnityEngine;

public class PushNotificationSettingsHintControl : DynamicControl
{
    private int _messageHeight;

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public PushNotificationSettingsHintControl()
        : base("Settings/PushNotificationSettingsHintControl")
    {
    }

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get
        {
            // Each read measures the NGUI widget bounds of the "Text" child and passes the height
            // to the size controller as "messageHeight" before the base class computes the size.
            // The height is cut to an int, so 57.8 becomes 57.
            Transform text = Instance.transform.Find("Text");
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(text);
            _messageHeight = (int) bounds.size.y;
            this._preferableSizeController.SetParameter("messageHeight", _messageHeight);
            return base.PreferableSize;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Text = Language.Settings_Dialog.InThisSectionYouCanAdjustYourMostConvenientSetOfNotificationsDividedIntoGroups;
    }
}
