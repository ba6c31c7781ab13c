/*
 * Builds the already-activated message by inserting, inside a colour tag, the localised name of
 * the current city's active skin.
 */
namespace Veltelix
{
	public class HasAlreadyActivatedCitySkinControl: global::HasAlreadyActivatedCitySkinControl
	{
		protected override string FormatTitle()
        {
            return string.Format(Language.Message.YouveAlreadyActivatedSkin, "[C6C2C2]" + Language.Boosts.ActiveBoostsCitySkins[Game.User.CurrentCity.BoostSkin.Skin.Id].Value + "[-]");
        }
	}
}
