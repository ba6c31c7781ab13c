/// <summary>
/// Values of WorldSendBlock.ButtonStateVisibility beyond its own UnselectAll (0) and ChooseAll (1):
/// None shows neither button.
/// </summary>
public static class WorldSendButtonState
{
	public const int None = 2;
}
