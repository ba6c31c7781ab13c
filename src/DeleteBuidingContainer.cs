/// <summary>
/// An abstract dialog background with a fixed size that switches to a horizontal layout before the
/// base class builds its children.
/// </summary>
public abstract class DeleteBuidingContainer : FixedSizeDynamicContent
{
	protected DeleteBuidingContainer(Point size)
		: base("EnemyPlayerPanel/Modal/DialogBack", size)
	{
	}

	protected override void CreateControls()
	{
		_layoutType = LayoutType.Horizontal;
		base.CreateControls();
	}
}
