/*
 * Adds a VBorderSpacingControl of 7 to the layout and passes it to AddCompactControl.
 */
namespace Veltelix
{
	public class UserInfoDialog : global::UserInfoDialog
	{
		protected override void AddSpacing(DynamicControl layout)
		{
			AddCompactControl(layout.AddChild(new VBorderSpacingControl(7)));
		}
	}
}
