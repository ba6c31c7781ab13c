/// <summary>
/// A skin's progress slider place and text colours of a march's info; src/ holds no implementation, so IoCSetup gives null.
/// </summary>
public interface IMarchInfoBaseHelper
{
    float GetProgressSliderPosition(bool leftToRight, float x);
    string LocationNameColor { get; }
    string DescriptionColor { get; }
    string TextFormat { get; }
}
