/// <summary>
/// The NGUI colour tags ([rrggbb]) of the item qualities, put before a label's text. IoCSetup
/// resolves it to Veltelix.ColorsHelper.
/// </summary>
public interface IColorsHelper
{
    string GetSimpleColor();
    string GetUsualColor();
    string GetUnusualColor();
    string GetMagicColor();
    string GetEpicColor();
    string GetLegendaryColor();
    string GetWhiteColor();
}
