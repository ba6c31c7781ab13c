/*
 * A characteristics row for one unit type, with optional weak and strong unit types, that maps
 * each unit type to an icon sprite name.
 */
using System.Security.Policy;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
    public class BarrackUnitCharacteristicsItem : global::BarrackUnitCharacteristicsItem
    {
        public BarrackUnitCharacteristicsItem(UnitType currentId, UnitType weakId = UnitType.NONE,
            UnitType strengthId = UnitType.NONE)
            : base(currentId, weakId, strengthId)
        {
        }
        protected override string CreateIcon(UnitType unitType)
        {
            switch (unitType)
            {
                case UnitType.Infantry:
                    return "icon_56_pehota";
                case UnitType.Cavalry:
                    return "icon_52_kavaleria";
                case UnitType.Archer:
                    return "icon_53_strelki";
                case UnitType.Approach:
                    return "icon_57_osadnie";
                case UnitType.Siege:
                    return "icon_54_ubijza";
                case UnitType.Scout:
                    return "icon_55_spy";
                // CreateIcon never returns null: any unlisted type, NONE included, gets the
                // infantry icon.
                default:
                    return "icon_56_pehota";
            }
        }
    }
}
