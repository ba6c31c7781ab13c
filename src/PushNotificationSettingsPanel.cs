/*
 * Builds the push notification settings panel as a captioned window. It holds a background from a
 * resolved helper and a scroll containing the hint, a spacer and a list of toggle rows, followed
 * by a bottom spacer and a layout Update.
 */
using System.Collections.Generic;

public class PushNotificationSettingsPanel : CaptionPanel
{
    private IPushNotificationSettingsPanelHelper _helper;

    public PushNotificationSettingsPanel()
    {
        
    }

    protected override void  CreateControls()
    {
        base.CreateControls();
        // Resolved here rather than in the constructor, so _helper is null until CreateControls
        // runs.
        _helper = IoCSetup.Resolve<IPushNotificationSettingsPanelHelper>();
        
        PanelCaption = Language.Settings_Dialog.Connected_Win_Name_PushNotifications;

        var background = this._helper.AddBackground(this);
        
        var scroll = background.AddChild<Scroll>();

        scroll.AddChild<PushNotificationSettingsHintControl>();

        this.AddSpacing(scroll);

        var lst = scroll.AddChild<PushNotificationSettingsListControl>();

        List<NotificationSettingsPanel.PushSettingsType> types = new List<NotificationSettingsPanel.PushSettingsType>()
        {
            NotificationSettingsPanel.PushSettingsType.CityEvents,
            NotificationSettingsPanel.PushSettingsType.Boosts,
        };

        for (int i = 0; i < types.Count; i++)
        {
            // Separators go only between rows, so two types give two rows and one separator.
            if (i > 0)
            {
                _helper.AddSeparator(lst);
            }

            lst.AddChild<PushNotificationSettingsItem>(new PushNotificationSettingsItem(types[i]));
        }

        background.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));

        Update();
    }

    /// <summary>
    /// Virtual so a subclass can change the gap of 7 passed to VBorderSpacingControl between the
    /// hint and the list.
    /// </summary>
    protected virtual void AddSpacing(DynamicControl scroll)
    {
        scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7));
    }

   
}
