/*
 * An award of units: the amount comes from count and the unit id from unitId. The name and round
 * icon come through DataHelper, with 0 as the second argument.
 */
namespace DictionaryInfo
{
    using Braredex.Vikings.Server.API.Dictionary;

    using SimpleJson;

    public class UnitAward : AwardBase
    {
        public UnitAward(JSONNode data)
            : base(data, "count")
        {
            this.Id = (UnitId)data["unitId"].AsInt;
        }

        public UnitId Id { get; private set; }

        public override string GetLocalizedDescription()
        {
            return DataHelper.GetUnitName(this.Id, 0);
        }

        public override string GetIconPath()
        {
            return DataHelper.GetUnitRoundIcon(CoreBase.Game.Dictionary.Units[this.Id], 0);
        }
    }
}
