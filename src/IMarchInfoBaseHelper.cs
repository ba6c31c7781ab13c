/// <summary>The colours and layout of a march's info line.</summary>
public interface IMarchInfoBaseHelper
{
    string DescriptionColor { get; }
    string LocationNameColor { get; }
    /// <summary>A format of two arguments: a colour and a name.</summary>
    string TextFormat { get; }
    float GetProgressSliderPosition(bool leftToRight, float x);
}
