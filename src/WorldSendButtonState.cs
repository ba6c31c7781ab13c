/// <summary>
/// The button a send-units row shows (WorldSendBlock.ButtonStateVisibility): its own states are
/// UnselectAll (0) and ChooseAll (1); None shows neither.
/// </summary>
public static class WorldSendButtonState
{
	public const int None = 2;
}
