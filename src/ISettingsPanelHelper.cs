/// <summary>
/// The skin's part of SettingsPanel's layout (Veltelix.SettingsPanelHelper).
/// </summary>
public interface ISettingsPanelHelper
{
    void AddTopBorder(DynamicControl layout);
    void AddSpacing(DynamicControl layout);
    void AddBottomBorder(DynamicControl layout);
}
