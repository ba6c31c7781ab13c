/*
 * Adds a top border control, built with true, to the skin panel.
 */
namespace Veltelix
{
	public class ChangeSkinPanel : global::ChangeSkinPanel
	{
        protected override void TopBorder()
        {
            AddChild<TopBorderControl>(new TopBorderControl(true));
        }
    }
}
