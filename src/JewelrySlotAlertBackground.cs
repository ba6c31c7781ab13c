/// <summary>
/// Bordered background control whose preferred size is fixed at 570 by 450.
/// </summary>
public class JewelrySlotAlertBackground : DynamicControl
{
	public JewelrySlotAlertBackground() : base("EmptyControlWithBackgroundAndBorder")
	{
	}
	public override Point PreferableSize
	{
		get
		{
			return new Point(570, 450, 0);
		}
	}
}
