/*
 * Unit content panel on the "EmptyControlWithBackgroundAndTopBorder" layout. It adds a top border
 * before the scroll and a spacer of 9 for the description. The scroll gets a scout or unit power
 * block followed by a characteristics block. The scroll is cleared and refilled when a research
 * update arrives. CheckRequirementsForUnit reports true only when the selected unit is not already
 * queued in the current city and DataHelper finds requirements for it.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;

namespace Veltelix
{
	public class CommonUnitContent : global::CommonUnitContent
	{
		public CommonUnitContent () : base ("EmptyControlWithBackgroundAndTopBorder")		{
		}

		protected override void AfterBarrackTrainingSpacing()
		{
		}

		protected override void AddAfterScrollSpacing()
		{
		}

		protected override void BeforeScrollSpacing()
		{
			this.AddChild<TopBorderControl>(new TopBorderControl(true));
		}

		protected override void UnitDescriptionSpacing()
		{
			_scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(9));
		}

		protected override bool CheckRequirementsForUnit()
		{
			CityData currentCity = CoreBase.Game.User.CurrentCity;
			UnitId unitId = Data.Get<UnitId>("unitId");
			// With no selected unit, the check reports false.
			if (unitId == UnitId.Empty)
				return false;
			
			Unit unit = CoreBase.Game.Dictionary.Units[unitId];
			
			if (unit != null) {
				string queueKey = string.Empty;
				
				// Looks for the first queue entry whose unit id matches. Any match makes the
				// method return false.
				foreach (KeyValuePair<string, UnitData> pair in currentCity.UnitsQueue)
				{
					if (pair.Value.Id == unit.Id)
					{
						queueKey = pair.Key;
						break;
					}
				}
				
				if (!string.IsNullOrEmpty (queueKey))
					return false;
			}
			
			// requirements
			Condition condition = DataHelper.GetUpgradeProblems (currentCity.Id, unit, 1);
			
			// An empty requirement list gives false. One or more requirements gives true.
			if (condition.Requirements.Count == 0)
				return false;
			
			return true;
		}	

		protected override void AddUnitBlocks (UnitType unitType)
		{
			if (unitType == UnitType.Scout)
			{
				_scroll.AddChild<BarrackScoutPowerBlock>(new BarrackScoutPowerBlock());
			}
			else
			{
				_scroll.AddChild<BarrackUnitPowerBlock>(new BarrackUnitPowerBlock("BuildingsPanel/Barrack/Unit/BarrackUnitPowerBlock"));
			}
			
			_scroll.AddChild<BarrackCharacteristicsBlock>(new BarrackCharacteristicsBlock());
		}

		protected override void AddScrollSpacing(DynamicControl layout)
		{
			layout.AddChild<SpacingControl>(new SpacingControl(0, 7));
		}

		protected override void FillPanel()
		{
			// The clear and the base refill both run between LockUpdate(true) and
			// LockUpdate(false).
			LockUpdate(true);
			// Empties the scroll first, so each refill triggered by ResearchUpdate starts from no
			// children.
			_scroll.CleanChilds();
			base.FillPanel();
			LockUpdate(false);
		}

		protected override void ResearchUpdate (UpdateTypes type, ResearchEventData data)
		{
			// Only Update events trigger a refill. Other update types are ignored.
			if (type == UpdateTypes.Update)
			{
				FillPanel();
			}
		}
	}
}
