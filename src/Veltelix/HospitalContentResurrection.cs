/*
 * Passes the base EmptyControlWithBackground and adds a TopBorderControl on top. Each separator,
 * both in the content and in the scroll layout passed in, is a VBorderSpacingControl of 7, and the
 * bottom border hook adds nothing.
 */
namespace Veltelix
{
	public class HospitalContentResurrection : global::HospitalContentResurrection
	{
		public HospitalContentResurrection() : base("EmptyControlWithBackground")
		{
		}

		protected override void AddTopBorder()
		{
			AddChild(new TopBorderControl(true));
		}

		protected override void AddSeparator()
		{
			AddChild(new VBorderSpacingControl(7));
		}

		protected override void AddBottomBorder()
		{
		}

		protected override void AddScrollSeparator(DynamicControl layout)
		{
			layout.AddChild(new VBorderSpacingControl(7));
		}
	}
}
