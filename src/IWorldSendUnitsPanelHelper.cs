/// <summary>
/// The skin's part of WorldSendUnitsPanel's layout and its unit numbers
/// (Veltelix.WorldSendUnitsPanelHelper).
/// </summary>
public interface IWorldSendUnitsPanelHelper
{
    DynamicControl AddBackground(DynamicControl layout);
    void AddBottomBorder(DynamicControl layout);
    void AddHeroSeparator(DynamicControl layout);
    void AddUnitSeparator(DynamicControl layout);
    void AddScrollTopBorder(DynamicControl layout);
    DynamicControl GetParentForHeroBlock(Scroll scroll, DynamicControl bg);
    void AddScrollSpacing(DynamicControl scroll);
    void AddHeroBlockToBackground(WorldSendUnitsPanel worldSendUnitsPanel);
    void AddHeroBlockToScroll(WorldSendUnitsPanel worldSendUnitsPanel);
    string FormatUnitsNumber(string num);
}
