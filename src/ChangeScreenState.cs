/// <summary>
/// The states of the clouds that cover a change of view, the numbers CommonPanel.ChangeScreenState
/// holds: none, coming in, going out.
/// </summary>
public static class ChangeScreenState
{
    public const int Idle = 0;
    public const int Open = 1;
    public const int Close = 2;
}
