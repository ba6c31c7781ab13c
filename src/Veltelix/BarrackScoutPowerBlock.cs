/*
 * Reuses the unit power block logic with the scout-specific characteristics prefab.
 */
namespace Veltelix
{
    public class BarrackScoutPowerBlock : BarrackUnitPowerBlock
    {
        public BarrackScoutPowerBlock() : base("BuildingsPanel/Barrack/Unit/BarrackScoutUnitCharacteristicsBlock")
        {
        }
    }
}
