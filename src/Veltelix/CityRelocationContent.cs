/*
 * Uses one 130-unit top spacer and leaves the vertical spacing hook empty.
 */
namespace Veltelix
{
	public class CityRelocationContent: global::CityRelocationContent
	{
		protected override void AddTopBorder()
		{
			AddChild<VBorderSpacingControl>(new VBorderSpacingControl(130));
		}

		protected override void AddVerticalSpacing()
		{
			// Отступ учтен в AddTopBorder
		}
	}
}
