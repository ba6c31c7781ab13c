/*
 * Replaces the blacklist dialog's top spacing and separator spacing with the same 7-unit vertical
 * gap.
 */
namespace Veltelix
{
	public class AddBlacklistUserDialog : global::AddBlacklistUserDialog
	{
		protected override void AddTopSpacing(DynamicControl layout)
		{
			layout.AddChild(new VBorderSpacingControl(7));
		}

		protected override void AddSeparator(DynamicControl layout)
		{
			layout.AddChild(new VBorderSpacingControl(7));
		}
	}
}
