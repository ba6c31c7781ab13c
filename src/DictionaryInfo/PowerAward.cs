/*
 * An award of power built from a number rather than from JSON. The base receives null data, so
 * Type stays at its default, and Value is set to the power.
 */
namespace DictionaryInfo
{
    public class PowerAward : AwardBase
    {
        public PowerAward(int power)
            : base(null, string.Empty)
        {
            this.Value = power;
        }

        public override string GetLocalizedDescription()
        {
            return Language.Common.Power;
        }

        public override string GetIconPath()
        {
            return CoreBase.Game.Dictionary.ClientSettings.PowerIconPath;
        }
    }
}
