/// <summary>
/// The main menu grid with even gaps: a margin before each row and a gap between its items. It
/// stands for MainMenuBlock where no skin gives its own.
/// </summary>
public class MainMenuContent : MainMenuBlock
{
	private const int RowMargin = 16;
	private const int ItemGap = 8;

	protected override void AddHorizontalSpacing(DynamicControl control)
	{
		control.AddChild(new SpacingControl(RowMargin, 0));
	}

	protected override void AddItemSpacing(DynamicControl control)
	{
		control.AddChild(new SpacingControl(ItemGap, 0));
	}
}
