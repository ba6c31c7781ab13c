/*
 * Titled container for the notification rows, built from its own prefab, with its title set to the
 * localized notifications label.
 */
using EZData;
using UnityEngine;

public class PushNotificationSettingsListControl : DynamicControl
{
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    public PushNotificationSettingsListControl() : base("Settings/PushNotificationSettingsListControl")
    {
    }

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public override Transform ContentTransform
    {
        get
        {
            // Points the content transform at the child object named "childs" instead of the
            // control's root transform.
            return this.Instance.transform.Find("childs");
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Title = Language.Settings_Dialog.Notifications;
    }
}
