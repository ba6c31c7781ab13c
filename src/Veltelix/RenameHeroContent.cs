/*
 * Builds the hero-rename item text: the item's localised name in bold name tags, inside the rename
 * colour that the trailing "[-]" closes.
 */
using UnityEngine;

using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
	public class RenameHeroContent : global::RenameHeroContent
	{
		protected override void SetItemDescription()
		{
			ItemDescription = ChangePlayerNameBlockConst.RenameColor + string.Format(Language.PalaceWarrior_Dialog.WithHelpOfItemRenamingHeroYouCanAtAnyMomentChangeNameOfYourHero,
				ChangePlayerNameBlockConst.NamePrefix + Language.Items.Name[item.Id] + ChangePlayerNameBlockConst.NameSuffix) + "[-]";
		}
	}
}
