/*
 * Member info for a party unit. The layout follows the panel type: Hero uses
 * "Assault/AssaultMemberInfoHero", anything else uses "Assault/AssaultMemberInfoTroops".
 */
using Data;

namespace Veltelix
{
	public class AssaultPartyUnitInfo : global::AssaultPartyUnitInfo
	{
		public AssaultPartyUnitInfo(UnitData unitData = null, PanelType type = global::AssaultPartyUnitInfo.PanelType.Warrior, HeroData heroData = null)
			: base(unitData, type, heroData, type == PanelType.Hero ? "Assault/AssaultMemberInfoHero" : "Assault/AssaultMemberInfoTroops")
		{
		}

		protected override string FormatTroopsCount()
		{
			// Shows surviving units with an "x" prefix.
			return "x" + Helper.FormatNumberWithSeparator(_unitData.Survived, 0, ",", false);
		}
	}
}
