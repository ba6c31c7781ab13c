/*
 * Builds the unit rows of a battle-party block. CreateControls resets the running totals, then
 * AddUnits gets the party's units and merges in unit types that appear only in reinforcing or
 * allied attacking parties. It sorts by Id, filters by battle type and sums each unit across
 * parties, placing items in horizontal rows of _lineCount. The counts then go to the virtual
 * UpdateTexts and AddEmptyUnits hooks, which are empty here. ShowReinforces and ShowAttackers
 * choose which merge runs; they need opposite values of _attacker, so at most one is true.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Class represent stuff used in ReportMailUserUnits & ReportMailBuildingHealth
/// </summary>
public class ReportMailUserUnitsBase : ReportMailBattlePartyBlock
{
	/// <summary>
	/// Items per row; AddUnits starts a new HorizontalLayout once this many have been placed.
	/// </summary>
	protected readonly int _lineCount;

	/// <summary>
	/// Sums over all shown units, including matching units from other parties; CreateControls
	/// resets them because AddUnits only adds to them.
	/// </summary>
	protected int _lost;
	protected int _total;
	protected bool _unitViewIsSimple;
	/// <summary>
	/// When false, units whose whole total was lost are skipped; subclasses set it before
	/// CreateControls.
	/// </summary>
	protected bool _countDiedUnits = true;

	protected List<UnitData> _units;

	public EZData.Property<string> LostTextProperty { get { return _privateLostTextProperty; } }

	public string LostText
	{
		get { return LostTextProperty.GetValue(); }
		set { LostTextProperty.SetValue(value); }
	}

	public EZData.Property<int> UnitsTypesCountProperty { get { return _privateUnitsTypesCountProperty; } }

	public int UnitsTypesCount
	{
		get { return UnitsTypesCountProperty.GetValue(); }
		set { UnitsTypesCountProperty.SetValue(value); }
	}

	public ReportMailUserUnitsBase(bool attacker, string prefabName, int lineCount = 3, bool unitViewIsSimple = true)
		: base(attacker, prefabName)
	{
		_lineCount = lineCount;
		_unitViewIsSimple = unitViewIsSimple;
	}

	private int AddUnits()
	{
		List<UnitData> units = GetUnits();

		// A fresh list, so the merge methods add into it and not into the party's own unit list.
		_units = new List<UnitData>();
		foreach (UnitData unit in units)
		{
			_units.Add(unit);
		}
		// Counted before merging, so it covers only the units from GetUnits.
		UnitsTypesCount = _units.Count;

		Dictionary<UnitId, int> reinforceUnits = new Dictionary<UnitId, int>();

		if (ShowReinforces)
		{
			reinforceUnits = AddReinforceUnits(_units);
		}
		else if (ShowAttackers)
		{
			reinforceUnits = AddAttackerReinforcesUnits(_units);
		}

		_units.Sort((UnitData it1, UnitData it2) =>
		{
			return it2.Lost - it1.Lost;
		});
		_units.Sort((UnitData it1, UnitData it2) =>
		{
			return it1.Id.CompareTo(it2.Id);
		});



		int added = 0;
		HorizontalLayout layout = CreateLine();

		int unitsCount = 0;
		foreach (UnitData unit in _units)
		{
			//Skip empty units
			if (unit.Total == 0 || (!_countDiedUnits && unit.Total == unit.Lost))
			{
				if (unitsCount > 0)
				{
					unitsCount --;
				}
				continue;
			}

			//Skip units that are not shown for the defender in this battle type
			if (Battle != null && !_attacker)
			{
				// On the defender side, spot and fort battles show only elite infantry, while the
				// four barbarian battle types hide it.
				if ((Battle.Type == BattleMailType.UserVsSpot || Battle.Type == BattleMailType.UserVsFort) && unit.Unit.Type != UnitType.EliteInfantry)
				{
					continue;
				}

				if ((Battle.Type == BattleMailType.UserVsBarbarian || Battle.Type == BattleMailType.UserVsBarbarianCamp) && unit.Unit.Type == UnitType.EliteInfantry)
				{
					continue;
				}

				if (Battle.Type == BattleMailType.BarbarianVsUser && unit.Unit.Type == UnitType.EliteInfantry)
				{
					continue;
				}

				if (Battle.Type == BattleMailType.BarbarianCampVsUser && unit.Unit.Type == UnitType.EliteInfantry)
				{
					continue;
				}
			}

			int total = 0;
			int lost = 0;
			if (unit != null)
			{
				if (unit.Total == 0 && unit.Lost == 0)
				{
					continue;
				}

				_total += unit.Total;
				_lost += unit.Lost;
				total += unit.Total;
				lost += unit.Lost;

				if (ShowReinforces)
				{
					// Adds the same unit's numbers from each reinforcing party, at most once per
					// party, except the party the entry itself came from. With an own total of 10,
					// party 0 holding 5 and party 1 holding 3, the result is 18; an entry that
					// came only from party 1 (3) gets party 0's 5, for 8.
					for (int i = 0; i < Battle.Reinforces.Count; i++)
					{
						foreach (UnitData u in Battle.Reinforces[i].Units.List)
						{
							if (unit.Id == u.Id)
							{
								if (!reinforceUnits.ContainsKey(u.Id) || reinforceUnits[u.Id] != i)
								{
									_total += u.Total;
									_lost += u.Lost;
									total += u.Total;
									lost += u.Lost;
									break;
								}
							}
						}
					}
				}
				else if (ShowAttackers)
				{
					// The same summing over allied attacking parties, skipping the party recorded
					// for the entry.
					for (int i = 0; i < Battle.Attackers.Count; i++)
					{
						foreach (UnitData u in Battle.Attackers[i].Units.List)
						{
							if (unit.Id == u.Id)
							{
								if (!reinforceUnits.ContainsKey(u.Id) || reinforceUnits[u.Id] != i)
								{
									_total += u.Total;
									_lost += u.Lost;
									total += u.Total;
									lost += u.Lost;
									break;
								}
							}
						}
					}
				}
			}

			// A new row is created only when another item is about to be placed in it.
			if (added >= _lineCount)
			{
				layout = CreateLine();
				added = 0;
			}

			bool isMyUnit = false;
			if (Battle != null)
			{
				isMyUnit = _attacker ? Battle.Attacker.User.Id == CoreBase.Game.User.Id : Battle.Defender.User.Id == CoreBase.Game.User.Id;
			}

			if (Loot != null)
			{
				isMyUnit = _attacker && Loot.Attacker.User.Id == CoreBase.Game.User.Id;
			}

			// Later checks win: loot data overrides the battle check, and a reinforcement marks
			// the item as the player's own.
			if (Reinforce != null)
			{
				isMyUnit = true;
			}

			layout.AddChild(CreateUnitItem (unit, total, lost, isMyUnit));

			added ++;
			unitsCount++;
		}

		// Subclasses may pad the last row; added is the number of items already in the current
		// row.
		AddEmptyUnits(unitsCount, added, layout);

		return unitsCount;
	}

	protected virtual DynamicControl CreateUnitItem(UnitData unit, int unitTotal, int unitLost, bool isMyUnit)
	{
		return IoCSetup.Resolve<ReportMailUserUnitsItem>(null, unit, _attacker, _unitViewIsSimple, unitTotal, unitLost, isMyUnit);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Rows from CreateLine stack vertically.
		_layoutType = LayoutType.Vertical;

		_total = 0;
		_lost = 0;
		int unitsCount = AddUnits();

		// Texts are set after the rows because they use the totals that AddUnits summed.
		UpdateTexts(unitsCount, _lost, _total);
		Update();
	}

	protected virtual List<UnitData> GetUnits()
	{
		List<UnitData> units = null;

		// Alliance mails use the block's party; otherwise the mail type picks the source, and an
		// unknown type logs a warning and returns null.
		if (Mail.IsAlliance)
		{
			units = Party.Units.List;
		}
		else
		{
			switch (Mail.Type)
			{
				case MailType.User:
					units = Party.Units.List;
					break;
				case MailType.Spot:
					units = Mail.Reinforce.Sender.Units.List;
					break;
				case MailType.Loot:
					units = Mail.Loot.Attacker.Units.List;
					break;
				default:
					CoreBase.LogWarning("Unknown mail type " + Mail.Type);
					break;
			}
		}
		return units;
	}

	/// <summary>
	/// Appends every reinforcing unit with a non-zero total whose Unit.Id is not yet listed,
	/// filtered by battle type, and maps its Id to its party's index. Because the list grows as it
	/// goes, the first party holding a type wins. Without a battle it returns an empty map.
	/// </summary>
	protected Dictionary<UnitId, int> AddReinforceUnits(List<UnitData> units)
	{
		Dictionary<UnitId, int> reinforceUnits = new Dictionary<UnitId, int>();
		if (Battle == null)
		{
			return reinforceUnits;
		}

		int reinforce = 0;

		foreach (BattlePartyData party in Battle.Reinforces)
		{
			foreach (UnitData unit in party.Units.List)
			{
				if ((Battle.Type == BattleMailType.UserVsSpot || Battle.Type == BattleMailType.UserVsFort) && unit.Unit.Type != UnitType.EliteInfantry)
				{
					continue;
				}

				if ((Battle.Type == BattleMailType.UserVsBarbarian || Battle.Type == BattleMailType.UserVsBarbarianCamp) && unit.Unit.Type == UnitType.EliteInfantry)
				{
					continue;
				}

				bool skip = false;
				foreach (UnitData u in units)
				{
					if (unit.Unit.Id == u.Unit.Id)
					{
						skip = true;
						break;
					}
				}
				if (!skip && unit.Total != 0)
				{
					reinforceUnits[unit.Id] = reinforce;
					units.Add(unit);
				}
			}
			reinforce++;
		}
		return reinforceUnits;
	}

	/// <summary>
	/// The same merge over allied attackers, always skipping elite infantry; it has no battle check
	/// and is reached from AddUnits only when ShowAttackers holds, which requires a battle.
	/// </summary>
	protected Dictionary<UnitId, int> AddAttackerReinforcesUnits(List<UnitData> units)
	{
		Dictionary<UnitId, int> reinforceUnits = new Dictionary<UnitId, int>();

		int reinforce = 0;

		for (int i = 0; i < Battle.Attackers.Count; i++)
		{
			BattlePartyData party = Battle.Attackers[i];
			foreach (UnitData unit in party.Units.List)
			{
				if (unit.Unit.Type == UnitType.EliteInfantry)
				{
					continue;
				}

				bool skip = false;
				foreach (UnitData u in units)
				{
					if (unit.Unit.Id == u.Unit.Id)
					{
						skip = true;
						break;
					}
				}
				if (!skip && unit.Total != 0)
				{
					reinforceUnits[unit.Id] = reinforce;
					units.Add(unit);
				}
			}
			reinforce++;
		}
		return reinforceUnits;
	}

	protected virtual void UpdateTexts(int unitsCount, int lost, int total)
	{
	}

	protected virtual void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout)
	{
	}

	/// <summary>
	/// Each row is a centred horizontal layout appended as a child of this block.
	/// </summary>
	protected HorizontalLayout CreateLine()
	{
		HorizontalLayout layout = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
		AddChild(layout);
		return layout;
	}

	public override Transform ContentTransform { get { return Instance.transform.Find("childs"); } }

	/// <summary>
	/// True on the defender side of a battle that has reinforcements.
	/// </summary>
	public bool ShowReinforces { get { return Battle != null && Battle.Reinforces.Count > 0 && !_attacker; } }

	/// <summary>
	/// True on the attacker side of BarbarianVsUser, UserVsBarbarianCamp or BarbarianCampVsUser
	/// battles that have a non-empty attackers list.
	/// </summary>
	public bool ShowAttackers { get { return Battle != null && ((Battle.Type == BattleMailType.BarbarianVsUser && _attacker && Battle.Attackers != null && Battle.Attackers.Count > 0) || (Battle.Type == BattleMailType.UserVsBarbarianCamp && _attacker && Battle.Attackers != null && Battle.Attackers.Count > 0) ||
								(Battle.Type == BattleMailType.BarbarianCampVsUser && _attacker && Battle.Attackers != null && Battle.Attackers.Count > 0)); } }

	private readonly EZData.Property<string> _privateLostTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<int> _privateUnitsTypesCountProperty = new EZData.Property<int>();
}
