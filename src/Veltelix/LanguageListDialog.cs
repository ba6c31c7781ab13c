/*
 * CreateBackground adds a TopBorderControl first and returns the BackgroundControl added after it,
 * which is what callers receive. The scroll gets a VBorderSpacingControl of 7 at both top and
 * bottom.
 */
namespace Veltelix
{
	public class LanguageListDialog : global::LanguageListDialog
	{
		protected override DynamicControl CreateBackground()
		{
			AddChild(new TopBorderControl(true));
			return AddChild(new BackgroundControl());
		}

		protected override void ScrollTopSpacing(DynamicControl control)
		{
			control.AddChild(new VBorderSpacingControl(7));
		}

		protected override void ScrollBottomSpacing(DynamicControl control)
		{
			control.AddChild(new VBorderSpacingControl(7));
		}
	}
}
