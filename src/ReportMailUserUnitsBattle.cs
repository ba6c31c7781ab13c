/*
 * Lays out one side's units in a battle report mail as a grid of item cells and fills in its loss
 * summary. PreferableSize counts the units to show, from the base class's unit list plus
 * reinforcement units, and turns that count into rows of _lineCount cells. AddEmptyUnits pads the
 * last row with empty cells so every row is full. UpdateTexts sets the loss line, the loss bar and
 * the victory flag. The inherited Battle, Mail and _attacker values decide which units are counted
 * and whether the total is shown or hidden as "?".
 */
using System.Collections.Generic;

using Data;

using EZData;

using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class ReportMailUserUnitsBattle : ReportMailUserUnitsBase
{
	/// <summary>
	/// Loss bar fill, losses divided by total, bound to the view through EZData and set only in
	/// UpdateTexts.
	/// </summary>
	private readonly Property<float> _privateScrollValueProperty = new Property<float>();

	public ReportMailUserUnitsBattle(bool attacker, int lineCount = 3, bool unitViewIsSimple = true)
		: base(attacker, "UserUnitsBattle", lineCount, unitViewIsSimple) {}

	/// <summary>
	/// Поле описывает свойство ScrollValueProperty
	/// Получить значение этого свойства можно с помошью строки:
	/// this.ScrollValue
	/// </summary>
	public Property<float> ScrollValueProperty
	{
		get
		{
			return this._privateScrollValueProperty;
		}
	}

	/// <summary>
	/// Значение свойства ScrollValueProperty
	/// </summary>
	public float ScrollValue
	{
		get
		{
			return this.ScrollValueProperty.GetValue();
		}
		set
		{
			this.ScrollValueProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Shows the loss bar; UpdateTexts sets it true only when at least one unit was counted.
	/// </summary>
	private readonly Property<bool> _privateProgressIsVisibleProperty = new Property<bool>();

	/// <summary>
	/// Поле описывает свойство ProgressIsVisibleProperty
	/// Получить значение этого свойства можно с помошью строки:
	/// this.ProgressIsVisible
	/// </summary>
	public Property<bool> ProgressIsVisibleProperty
	{
		get
		{
			return this._privateProgressIsVisibleProperty;
		}
	}

	/// <summary>
	/// Значение свойства ProgressIsVisibleProperty
	/// </summary>
	public bool ProgressIsVisible
	{
		get
		{
			return this.ProgressIsVisibleProperty.GetValue();
		}
		set
		{
			this.ProgressIsVisibleProperty.SetValue(value);
		}
	}

	public override Point PreferableSize
	{
		get
		{
			// With no unit list the block reserves full width and zero height, not even the fixed
			// extra height.
			var units = GetUnits();
			if (units == null)
				return new Point(GetBaseWidth(), 0);

			// Copied into a new list so reinforcement units can be appended without touching the
			// base list. Reinforces take precedence; attacker reinforces are added only when
			// ShowReinforces is off.
			var filteredUnits = new List<UnitData>();

			foreach (var i in units)
			{
				filteredUnits.Add(i);
			}

			if (ShowReinforces)
				AddReinforceUnits(filteredUnits);
			else if (ShowAttackers)
				AddAttackerReinforcesUnits(filteredUnits);

			var unitsCount = 0;

			var total = false;

			// Which units count depends on battle type and side. AvM summaries count every
			// non-hero, the attacking side counts all units, and a defender in PvP summaries
			// counts only heroes. A defender in other types skips heroes in PvA summaries and
			// counts every unit otherwise. With no Battle the count stays 0, leaving only the
			// fixed 145 height.
			if (Battle != null)
			{
				if (Battle.Type == BattleMailType.AvMAttackerSummary || Battle.Type == BattleMailType.AvMTargetSummary)
				{
					foreach (var unit in filteredUnits)
					{
						if (unit.Unit.Type == UnitType.Hero)
							continue;

						unitsCount++;
					}
				}
				else if (_attacker)
					total = true;
				else if (Battle.Type == BattleMailType.PvPAttackerSummary || Battle.Type == BattleMailType.PvPTargetSummary)
				{
					foreach (var unit in filteredUnits)
					{
						if (unit.Unit.Type != UnitType.Hero)
							continue;

						unitsCount++;
					}
				}
				else if (Battle != null && !_attacker)
				{
					foreach (var unit in filteredUnits)
					{
						if ((Battle.Type == BattleMailType.PvPAttackerSummary || Battle.Type == BattleMailType.PvPTargetSummary) && unit.Unit.Type != UnitType.Hero)
							continue;

						if ((Battle.Type == BattleMailType.PvAAttackerSummary || Battle.Type == BattleMailType.PvATargetSummary) && unit.Unit.Type == UnitType.Hero)
							continue;

						if (Battle.Type == BattleMailType.AvMAttackerSummary && unit.Unit.Type == UnitType.Hero)
							continue;

						if (Battle.Type == BattleMailType.AvMTargetSummary && unit.Unit.Type == UnitType.Hero)
							continue;

						unitsCount++;
					}
				}
				else
					total = true;
			}

			if (total)
				unitsCount = filteredUnits.Count;

			// Rows are the count divided by _lineCount, rounded up. With 7 units and 3 per row, 7
			// / 3 = 2 with remainder 1, so 3 rows and a height of 3 * 166 + 145 = 643.
			var linesCount = unitsCount / _lineCount;

			if (unitsCount % _lineCount != 0)
				linesCount++;

			return new Point(GetBaseWidth(), linesCount * GetItemHeight() + GetAdditionalHeight());
		}
	}

	/// <summary>
	/// Adds the empty units from the last line.
	/// </summary>
	/// <param name="unitsCount">Count of units.</param>
	/// <param name="added">Count of already added units on the last line.</param>
	/// <param name="layout">Last line.</param>
	protected override void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout)
	{
		// Rounds the count up to whole rows. With 7 units and 3 per row, lineUnitsCount becomes 9
		// and two empty cells are added; a count already on a row boundary, including 0, adds
		// none.
		var lineUnitsCount = unitsCount;

		while (lineUnitsCount % _lineCount != 0)
		{
			lineUnitsCount++;
		}

		for (var i = 0; i < lineUnitsCount - unitsCount; i++)
		{
			// A full line starts a new one, so padding never pushes a row past _lineCount cells.
			if (added >= _lineCount)
			{
				layout = CreateLine();
				added = 0;
			}

			// The first argument is a null unit, for which ReportMailUserUnitsItem picks its empty
			// prefab and skips filling its controls.
			layout.AddChild(IoCSetup.Resolve<ReportMailUserUnitsItem>(null, _attacker, true, -1, -1, true), -1);
			added++;
		}
	}

	protected override void UpdateTexts(int unitsCount, int lost, int total)
	{
		base.UpdateTexts(unitsCount, lost, total);

		ActionText = Language.ReportsMoreDetailed_Dialogs.Losses;

		// With no counted units the no-losses text is shown. Otherwise the total is hidden as "?"
		// with an empty bar when the attacker did not win and this block shows either the
		// defending side of an AvM, PvA or PvP attacker summary or the attacking side of the
		// matching target summary.
		if (unitsCount == 0)
			SetNoLostText();
		else if (Mail.IsAlliance)
		{
			if (Battle.Type == BattleMailType.AvMAttackerSummary && Battle.ResultType != BattleResultType.VICTOR_ATTACKER && !_attacker)
			{
				LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost), "?");
				ScrollValue = 0f;
			}
			else if (Battle.Type == BattleMailType.AvMTargetSummary && Battle.ResultType != BattleResultType.VICTOR_ATTACKER && _attacker)
			{
				LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost), "?");
				ScrollValue = 0f;
			}
			else if (((Battle.Type == BattleMailType.PvAAttackerSummary || Battle.Type == BattleMailType.PvPAttackerSummary) && Battle.ResultType != BattleResultType.VICTOR_ATTACKER && !_attacker)
				|| ((Battle.Type == BattleMailType.PvATargetSummary || Battle.Type == BattleMailType.PvPTargetSummary) && Battle.ResultType != BattleResultType.VICTOR_ATTACKER && _attacker))
			{
				LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost), "?");
				ScrollValue = 0f;
			}
			else
			{
				// Shows losses over total; for example, 30 of 120 gives a bar of 0.25. With a
				// total of 0 the bar keeps its previous value instead of dividing by zero.
				LostText = string.Format(
				                         GetLostTextFormat(),
				                         Helper.FormatNumberWithSeparator(lost),
				                         Helper.FormatNumberWithSeparator(total));

				if (total > 0)
					ScrollValue = (float)lost / total;
			}
		}
		else
		{
			if ((Battle.Type == BattleMailType.PvPAttackerSummary || Battle.Type == BattleMailType.PvAAttackerSummary) && Battle.ResultType != BattleResultType.VICTOR_ATTACKER && !_attacker)
			{
				LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost), "?");
				ScrollValue = 0f;
			}
			else if (Battle.Type == BattleMailType.AvMAttackerSummary && Battle.ResultType != BattleResultType.VICTOR_ATTACKER && !_attacker)
			{
				LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost), "?");
				ScrollValue = 0f;
			}
			else if (Battle.Type == BattleMailType.AvMTargetSummary && Battle.ResultType != BattleResultType.VICTOR_ATTACKER && _attacker)
			{
				LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost), "?");
				ScrollValue = 0f;
			}
			else if ((Battle.Type == BattleMailType.PvATargetSummary || Battle.Type == BattleMailType.PvPTargetSummary) && Battle.ResultType != BattleResultType.VICTOR_ATTACKER && _attacker)
			{
				LostText = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost), "?");
				ScrollValue = 0f;
			}
			else
			{
				LostText = string.Format(
				                         GetLostTextFormat(),
				                         Helper.FormatNumberWithSeparator(lost),
				                         Helper.FormatNumberWithSeparator(total));

				if (total > 0)
					ScrollValue = (float)lost / total;
			}
		}

		ProgressIsVisible = unitsCount > 0;
		Victory = IsWon;
	}

	protected virtual string GetLostTextFormat()
	{
		// In this format {0} is the losses and {1} the total or "?", each inside a color tag that
		// [-] closes; subclasses may override it.
		return "[FF0000]{0}/[-][81c422]{1}[-]";
	}

	protected virtual void SetNoLostText()
	{
		LostText = Language.ReportsMoreDetailed_Dialogs.NoLosses;
	}

	/// <summary>
	/// Width plus the per-row and fixed heights used by PreferableSize; the row height equals
	/// ReportMailUserUnitsItem.HEIGHT.
	/// </summary>
	protected virtual int GetBaseWidth()
	{
		return 368;
	}

	protected virtual int GetItemHeight()
	{
		return 166;
	}

	protected virtual int GetAdditionalHeight()
	{
		return 145;
	}
}
