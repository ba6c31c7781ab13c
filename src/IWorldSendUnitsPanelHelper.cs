/// <summary>The layout of the send-units panel: background, borders, separators and hero block.</summary>
public interface IWorldSendUnitsPanelHelper
{
    /// <summary>
    /// Returns the background it adds, which can then be passed to GetParentForHeroBlock.
    /// </summary>
    DynamicControl AddBackground(DynamicControl layout);
    void AddBottomBorder(DynamicControl layout);
    void AddHeroSeparator(DynamicControl layout);
    void AddUnitSeparator(DynamicControl layout);
    void AddScrollTopBorder(DynamicControl layout);
    /// <summary>
    /// Chooses the control that will hold the hero block, given the scroll and the background.
    /// </summary>
    DynamicControl GetParentForHeroBlock(Scroll scroll, DynamicControl bg);
    void AddScrollSpacing(DynamicControl scroll);
    void AddHeroBlockToBackground(WorldSendUnitsPanel worldSendUnitsPanel);
    void AddHeroBlockToScroll(WorldSendUnitsPanel worldSendUnitsPanel);
    /// <summary>
    /// Takes the units number as text and returns it as text for display.
    /// </summary>
    string FormatUnitsNumber(string num);
}
