/*
 * Each time the active state changes, this rewrites TimeName with the Timing label at _timeIndex,
 * wrapped in color tags.
 */
namespace Veltelix
{
	class AssaultStartTimeItem : global::AssaultStartTimeItem
	{
		public AssaultStartTimeItem(int timeIndex, bool isActive = false)
			: base(timeIndex, isActive)
		{
		}

		public override void SetIsActive(bool value)
		{
			base.SetIsActive(value);
			// Runs after base.SetIsActive, so this text replaces any TimeName that base set.
			TimeName = "[6b3005]" + Language.Locations_Dialog.Timing[_timeIndex] + "[8e0802]";
		}
	}
}
