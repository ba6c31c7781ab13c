/*
 * Lists every dictionary unit the player owns, one row each, ordered by SortId and named for the
 * user's fraction.
 */
using System.Collections.Generic;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;

/// <summary>The military statistics' units page: how many of each kind of unit the city has.</summary>
public class UnitsMilitaryDetailStatistics : StatisticDetails<UserCityStatisticHelper>
{
	public override void FillStatistics(UserCityStatisticHelper helper)
	{
		base.FillStatistics(helper);
		var group = CreateGroup();
		var fraction = CoreBase.Game.User.Fraction;
		var units = new List<DictionaryInfo.Unit>(CoreBase.Game.Dictionary.Units.Values);
		units.Sort((a, b) => a.SortId.CompareTo(b.SortId));
		foreach (var unit in units)
		{
			var data = DataHelper.GetUnitById(unit.Id);
			// Units with no data, or with a count of zero or less, get no row, so the page shows
			// only units actually held.
			if (data == null || data.Count <= 0)
			{
				continue;
			}
			StatisticItemHelper.CreateValue(group, unit.GetUnitName(fraction), data.Count, ValueInfo.SimplePositive);
		}
		CheckVisibility();
		Scroll.Update();
	}
}
