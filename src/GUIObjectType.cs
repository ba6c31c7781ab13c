/// <summary>
/// The 3D objects GUIObjectRenderer draws into the interface: the compass, and the barrack units'
/// pictures in full and low quality.
/// </summary>
public enum GUIObjectType
{
    None,
    MainCompass_OpenGLES3,
    MainCompass,
    BarrackDescriptionImageScout,
    BarrackDescriptionImageScoutLow,
    BarrackDescriptionImage1,
    BarrackDescriptionImage1Low,
    BarrackDescriptionImage2,
    BarrackDescriptionImage2Low,
    BarrackDescriptionImage3,
    BarrackDescriptionImage3Low,
    BarrackDescriptionImage4,
    BarrackDescriptionImage4Low
}
