/*
 * Full-energy alert dialog that passes 566 and 550 to its base constructor.
 */
namespace Veltelix
{
	public class HeroFillEnergyAlertDialog : global::HeroFillEnergyAlertDialog
	{
		public HeroFillEnergyAlertDialog() : base(566, 550)
		{
		}
	}
}
