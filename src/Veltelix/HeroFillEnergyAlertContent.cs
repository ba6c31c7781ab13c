/*
 * Fills the full-energy alert texts and adds a bindable units caption. The energy value shown is
 * the current city hero's spell power, formatted with separators.
 */
namespace Veltelix
{
	public class HeroFillEnergyAlertContent : global::HeroFillEnergyAlertContent
	{
		/// <summary>
		/// Backing store for the units caption that the view binds to.
		/// </summary>
		private readonly EZData.Property<string> _privateUnitsTextProperty = new EZData.Property<string>();

		public EZData.Property<string> UnitsTextProperty
		{
			get { return _privateUnitsTextProperty; }
		}

		public string UnitsText
		{
			get { return UnitsTextProperty.GetValue(); }
			set { UnitsTextProperty.SetValue(value); }
		}

		protected override void SetupTexts()
		{
			FirstText = Language.Message.HeroHaveMaxEnergy;

			NoCaption = Language.Common.Close;

			SecondText = Language.PalaceWarrior_Dialog.YourHeroStaminaReachedMaximum;

			var count = Game.User.CurrentCity.Hero.SpellPower;
			// The spell power is cast to int before being grouped with separators.
			EnergyValue = Helper.FormatNumberWithSeparator((int)count);

			UnitsText = Language.Common.Units_Duplicate;
		}
	}
}
