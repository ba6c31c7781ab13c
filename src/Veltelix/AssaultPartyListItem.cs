/*
 * List entry for one party in an assault. It adds a spacer of 15 before the hero and an
 * "Assault/AssaultLineSeparator" control. It chooses the state icon, colors the progress text and
 * formats the party's units against the assault maximum. UpdateWidgetHeight is empty here.
 */
using Data;

namespace Veltelix
{
	public class AssaultPartyListItem : global::AssaultPartyListItem
	{
		public AssaultPartyListItem(AssaultPartyData party, AssaultData assaultassault, int index, PartyItemState itemState = PartyItemState.Blocked, bool isUserInAssault = false)
			: base(party, assaultassault, index, itemState, isUserInAssault)
		{
		}

		protected override void AddSpacingBeforeHero()
		{
			this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15));
		}

		protected override void AddSeparator()
		{
			this.AddChild<DynamicControl>(new DynamicControl("Assault/AssaultLineSeparator"));
		}

		protected override string FormatWarriorsCount()
		{
			return "[b][461e1a]" + Language.WarBloc_Dialog.Forces + " [6b3005]" + Helper.FormatNumberWithSeparator((double)_partyData.UnitCount, 0, ",", false) + "/[-]" + Helper.FormatNumberWithSeparator((double)_assaultData.MaxUnits, 0, ",", false) + "[-][/b]";
		}

		protected override void UpdateWidgetHeight()
		{
		}

		protected override string GetItemStateIcon()
		{
			// Free shows "question_icon". Every other state, including the Blocked default, shows
			// "lock_icon".
			return ItemState == PartyItemState.Free? "question_icon" : "lock_icon";
		}

		protected override string FormatProgressString()
		{
			// Uses ff5741 when the party's remaining time is longer than the assault's, otherwise
			// c6c2c2.
			return (_partyData.RemainingTime > _assaultData.RemainingTime ? "[ff5741]" : "[c6c2c2]") + ProgressString + "[-]";
		}
	}
}
