/*
 * Spaces the city skin bonus block with 7 units above its content and 36 units below it.
 */
namespace Veltelix
{
	public class CurrentCitySkinBonusBlockControl: global::CurrentCitySkinBonusBlockControl
	{
		protected override void AddTopSpacing()
        {
            AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7));
        }

		protected override void AddBottomSpacing()
        {
            AddChild<VBorderSpacingControl>(new VBorderSpacingControl(36));
        }
	}
}
