/// <summary>
/// What a ControlTweener is doing: nothing, showing its control, or hiding it.
/// </summary>
public enum ControlTweenState
{
    Idle,
    Showing,
    Hidding
}
