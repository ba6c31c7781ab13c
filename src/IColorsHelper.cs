/// <summary>The NGUI colour codes of the item qualities.</summary>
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
