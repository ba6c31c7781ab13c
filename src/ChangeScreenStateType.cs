/// <summary>
/// The value of CommonPanel.ChangeScreenState when no change of view is showing.
/// </summary>
public static class ChangeScreenStateType
{
    public const int Finished = ChangeScreenState.Idle;
}
