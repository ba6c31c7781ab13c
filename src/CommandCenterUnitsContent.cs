/*
 * Lays out a units tab: a description, then a scroll holding two unit blocks, one for the player's
 * own forces and one for reinforcements received. Subclasses decide the spacing at each step. Own
 * forces are stationed counts plus units travelling in outgoing embassy marches; reinforcements
 * are survivors summed over defence marches. CreateControls subscribes to three game events. Each
 * handler rebuilds only its own block with a freshly sorted list, and Clean removes the same three
 * handlers.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

public abstract class CommandCenterUnitsContent : DynamicControl
{
	protected Scroll _scroll;

	private CommandCenterUnitsBlock _myArmy;

	private CommandCenterUnitsBlock _defenceArmy;

	protected CommandCenterUnitsContent()
		: base("EmptyControlWithBackground")
	{
		IsFlexibleWidth = (IsFlexibleHeight = true);
	}

	protected abstract void TopSpacing();

	protected abstract void TabDescriptionSpacing();

	protected abstract void UnitsSpacing(DynamicControl control);

	protected abstract void BottomSpacing();

	protected override void CreateControls()
	{
		base.CreateControls();
		TopSpacing();
		AddChild(IoCSetup.Resolve<CommandCenterTabDescriptionControl>(Language.CommandCenter_Dialog.HereIsCompleteInformationOnNumberOfForcesInYourCityTakingIntoAccountReceivedReinforcements, CommandCenterTabDescriptionControl.Sections.Units));
		TabDescriptionSpacing();
		// The order of these calls sets the order of children: top spacing, description, its
		// spacing, the scroll, then bottom spacing.
		_scroll = AddChild<Scroll>();
		BottomSpacing();
		List<ArmyBaseBlock.UnitData> myUnits = GetMyUnits();
		// Sorts ascending by Id through subtraction; for example, Ids 7 and 3 become 3, 7. The
		// handlers repeat the same comparison, so rebuilt blocks keep the same order.
		myUnits.Sort((ArmyBaseBlock.UnitData u1, ArmyBaseBlock.UnitData u2) => u1.Id - u2.Id);
		// The own-forces block turns on details, ownership and dismissal, while the reinforcements
		// block below shows details only.
		_myArmy = IoCSetup.Resolve<CommandCenterUnitsBlock>(Language.CommandCenter_Dialog.YourForces, true, true, true);
		_myArmy.SetUnits(myUnits);
		_scroll.AddChild(_myArmy);
		UnitsSpacing(_scroll);
		myUnits = GetDefendUnits();
		myUnits.Sort((ArmyBaseBlock.UnitData u1, ArmyBaseBlock.UnitData u2) => u1.Id - u2.Id);
		_defenceArmy = IoCSetup.Resolve<CommandCenterUnitsBlock>(Language.CommandCenter_Dialog.ReceivedReinforcements, true, false, false);
		_defenceArmy.SetUnits(myUnits);
		_scroll.AddChild(_defenceArmy);
		CoreBase.Game.UnitsManager.Changed += UnitsChangedHandler;
		CoreBase.Game.MarchManager.QueueChanged += MarchQueueChangedHandler;
		CoreBase.Game.MarchManager.DefenceChanged += DefenceChangedHandler;
	}

	/// <summary>
	/// A march queue change affects only own forces, because the assault part of their count comes
	/// from the city's marches.
	/// </summary>
	private void MarchQueueChangedHandler(UpdateTypes v1, int v2, List<string> v3)
	{
		List<ArmyBaseBlock.UnitData> myUnits = GetMyUnits();
		myUnits.Sort((ArmyBaseBlock.UnitData u1, ArmyBaseBlock.UnitData u2) => u1.Id - u2.Id);
		_myArmy.SetUnits(myUnits);
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.UnitsManager.Changed -= UnitsChangedHandler;
		CoreBase.Game.MarchManager.QueueChanged -= MarchQueueChangedHandler;
		CoreBase.Game.MarchManager.DefenceChanged -= DefenceChangedHandler;
	}

	private void UnitsChangedHandler(UpdateTypes v1, int v2, List<UnitId> v3)
	{
		List<ArmyBaseBlock.UnitData> myUnits = GetMyUnits();
		myUnits.Sort((ArmyBaseBlock.UnitData u1, ArmyBaseBlock.UnitData u2) => u1.Id - u2.Id);
		_myArmy.SetUnits(myUnits);
	}

	private void DefenceChangedHandler(UpdateTypes v1, int v2, List<string> v3)
	{
		List<ArmyBaseBlock.UnitData> defendUnits = GetDefendUnits();
		defendUnits.Sort((ArmyBaseBlock.UnitData u1, ArmyBaseBlock.UnitData u2) => u1.Id - u2.Id);
		_defenceArmy.SetUnits(defendUnits);
	}

	private List<ArmyBaseBlock.UnitData> GetMyUnits()
	{
		List<ArmyBaseBlock.UnitData> list = new List<ArmyBaseBlock.UnitData>();
		foreach (KeyValuePair<UnitId, DictionaryInfo.Unit> unit in CoreBase.Game.Dictionary.Units)
		{
			UnitId key = unit.Key;
			// Stationed count, or 0 when there is no unit data, plus units in outgoing embassy
			// marches; for example, 10 + 5 gives 15. Only positive totals are listed.
			int num = ((DataHelper.GetUnitById(key) != null) ? DataHelper.GetUnitById(key).Count : 0) + GetUnitInAssault(key);
			if (num > 0)
			{
				list.Add(new ArmyBaseBlock.UnitData
				{
					Id = key,
					Count = num
				});
			}
		}
		return list;
	}

	private List<ArmyBaseBlock.UnitData> GetDefendUnits()
	{
		Dictionary<UnitId, int> dictionary = new Dictionary<UnitId, int>();
		// Adds up survivors per unit Id across all reinforcing marches; two marches with 3 and 4
		// of the same Id give 7. Zero totals are kept, and the block skips them when drawing.
		foreach (KeyValuePair<string, Data.ReinforceData> item in Data.City.DefenceMarch)
		{
			foreach (Data.UnitData item2 in item.Value.Units.List)
			{
				if (!dictionary.ContainsKey(item2.Id))
				{
					dictionary[item2.Id] = 0;
				}
				dictionary[item2.Id] += item2.Survived;
			}
		}
		List<ArmyBaseBlock.UnitData> list = new List<ArmyBaseBlock.UnitData>();
		foreach (KeyValuePair<UnitId, int> item3 in dictionary)
		{
			list.Add(new ArmyBaseBlock.UnitData
			{
				Id = item3.Key,
				Count = item3.Value
			});
		}
		return list;
	}

	/// <summary>
	/// Returns the sum, over all embassy marches with direction T2P, of the total of the first
	/// matching unit in each march.
	/// </summary>
	public int GetUnitInAssault(UnitId unitId)
	{
		// Without Data no city can be looked up, so only stationed units count toward own forces.
		if (Data == null)
		{
			return 0;
		}
		CityData city = DataHelper.GetCity(Data.CityId);
		int num = 0;
		foreach (KeyValuePair<string, Data.MarchData> item in city.March)
		{
			if (item.Value.Type != MarchType.Embassy || item.Value.Direction != MarchDirection.T2P)
			{
				continue;
			}
			foreach (Data.UnitData unit in item.Value.UnitList)
			{
				if (unit.Id == unitId)
				{
					num += unit.Total;
					// Stops at the first entry with this Id, so any later entries for the same Id
					// in the same march are not added.
					break;
				}
			}
		}
		return num;
	}
}
