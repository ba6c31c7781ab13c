using UnityEngine;

namespace Veltelix
{
	/// <summary>
	/// global:: is needed because the bare name here would mean this class itself.
	/// </summary>
	public class AssaultListItem : global::AssaultListItem
	{
		public AssaultListItem(AssaultData assault, string prefab = "Assault/AssaultListItem") : base(assault, prefab)
		{
		}

		protected override string FormatAssaultMembers() {
			// New text to display number participants out of number slots
			return "[461e1a]" + Language.WarBloc_Dialog.ParticipantsOfOnslaught + " [b][6b3005]" + _assaultData.CurrentMarches + "/[-]" + _assaultData.MaxMarches + "[-][/b]";
		}
		
		protected override string FormatMilitaryCount() {
			// New text to display number forces out of total forces
			return "[461e1a]" +Language.WarBloc_Dialog.Forces + " [b][6b3005]" + Helper.FormatNumberWithSeparator(_assaultData.CurrentUnits,0,",",false) +"/[-]" + Helper.FormatNumberWithSeparator(_assaultData.MaxUnits,0,",",false) + "[-][/b]";
		}
	}
}
