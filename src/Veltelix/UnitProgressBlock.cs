/*
 * Sets the training progress title for the selected unit from its queue entry in the block's city.
 */
using System.Linq;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

namespace Veltelix
{
    public class UnitProgressBlock : global::UnitProgressBlock
    {
        public UnitProgressBlock() : base("BuildingsPanel/Barrack/Train/BarrackUnitTrainProgressBlock")
        {

        }

        protected override void UnitsUpdated()
        {
            base.UnitsUpdated();

            var unitId = this.Data.Get<UnitId>("unitId");
            if (unitId == UnitId.NONE)
                return;
            var unitDataT = DataHelper.GetUnitQueueData(this.Data.CityId, unitId);
            // With no queue entry, the title stays as the base update left it.
            if (unitDataT == null)
                return;
            // The language string, wrapped in one color tag, is the format. The count, wrapped in
            // another color tag, is its only argument.
            Title = string.Format(
                "[909bb0]" + Language.Barracks_Dialog.Training + "[-]",
                "[C6C2C2]" + Helper.FormatNumberWithSeparator(unitDataT.Count) + "[-]");
        }
    }
}
