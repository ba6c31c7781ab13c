
/*
 * Rebuilds the barrack requirement list on each unit update. It checks the selected unit against
 * the current city through DataHelper.GetUpgradeProblems and lists any requirements that check
 * reports.
 */
namespace Veltelix
{
    public class BarrackRequirementsBlock : global::BarrackRequirementsBlock
    {

        protected override void UnitsUpdated()
        {
            base.UnitsUpdated();

            // Old children are cleared first so requirements from the previous unit don't stay on
            // screen.
            CleanChilds();
            RequirementsText = Language.Units_Dialog.RequirementsForTrainingWarrior;

            var city = CoreBase.Game.User.CurrentCity;

            var unitId = this.Data.Get<Braredex.Vikings.Server.API.Dictionary.UnitId>("unitId");
            // With no unit selected, the method returns before Visible is set, leaving only the
            // heading text.
            if (unitId == Braredex.Vikings.Server.API.Dictionary.UnitId.NONE)
                return;

            var info = CoreBase.Game.Dictionary.Units[unitId];

            var checkResult = DataHelper.GetUpgradeProblems(city.Id, info, 1, 1);
            if (checkResult.Requirements.Count != 0)
            {
                FillRequirements(checkResult);
            }
            
            Visible = true;
        }
    }
}
