/*
 * Assault details layout that adds a TopBorderControl at the top and a spacer of 4 after the info
 * block. The middle, bottom-border and scroll spacing hooks have empty bodies, so this class adds
 * no controls there.
 */
namespace Veltelix
{
	class AssaultDetailsPanel : global::AssaultDetailsPanel
	{
		protected override void AddTopBorder(DynamicControl layout)
		{
			layout.AddChild<TopBorderControl>(new TopBorderControl(true));
		}

		protected override void AddMiddleSpacing(DynamicControl layout)
		{
		}

		protected override void AddBottomBorder(DynamicControl layout)
		{
		}

		protected override void AddScrollSpacing(DynamicControl layout)
		{
		}

		protected override void AddSpacingAfterInfoBlock(DynamicControl layout)
		{
			layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(4));
		}
	}
}
