/// <summary>The borders and spacing of the settings panel, which a skin lays out its own way.</summary>
public interface ISettingsPanelHelper
{
    void AddTopBorder(DynamicControl layout);
    void AddSpacing(DynamicControl layout);
    void AddBottomBorder(DynamicControl layout);
}
