/*
 * Sets the max-level message and a Close caption for the alert's no-button.
 */
namespace Veltelix
{
	public class HeroAddExpAlertContent : global::HeroAddExpAlertContent
	{
		protected override void SetupTexts()
		{
			FirstText = Language.PalaceWarrior_Dialog.HeroReachMaxLevelWithWosklZnak;
			
			NoCaption = Language.Common.Close;
		}
	}
}
