/*
 * Builds the slot-unlock description by inserting the item's localized name, bold and colored
 * 6b3005, into the localized sentence. The whole text is wrapped in 461e1a.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
	public class UnlockAssaultSlotContent : global::UnlockAssaultSlotContent
	{
		protected override string FormatItemDescription()
		{
			return "[461e1a]" + string.Format(Language.OnslaughtMoreDetailed_Dialog.WithHelpOfItemNYouCanOpenAdditionalSlotForOneMoreParticipantOfOnslaught, "[6b3005][b]" + Language.Items.Name[item.Id] + "[/b][-]") + "[-]";
		}
	}
}
