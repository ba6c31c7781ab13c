/*
 * Passes the base the name EmptyControlWithBackground and adds a TopBorderControl on top. Spacing,
 * both in the content and in the scroll layout given, is a VBorderSpacingControl of 7, and there
 * is no bottom border.
 */
namespace Veltelix
{
	public class HospitalContent : global::HospitalContent
	{
		public HospitalContent() : base("EmptyControlWithBackground")
		{
		}

		protected override void AddTopBorder()
		{
			AddChild(new TopBorderControl(true));
		}

		protected override void AddSpacing()
		{
			AddChild(new VBorderSpacingControl(7));
		}

		protected override void AddBottomBorder()
		{
		}

		protected override void AddScrollSpacing(DynamicControl layout)
		{
			layout.AddChild(new VBorderSpacingControl(7));
		}
	}
}
