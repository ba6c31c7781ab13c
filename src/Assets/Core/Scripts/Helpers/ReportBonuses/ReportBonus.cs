/*
 * Collects bonus amounts per item key and side through Add, and GetValue merges every item's
 * amount for one side into a single value.
 */
using System;
using System.Collections.Generic;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems.Keys;
using UnityEngine;


namespace Assets.Core.Scripts.Helpers.ReportBonuses
{
	public class ReportBonus : ReportBonusItems.IReportBonusValueGetter
	{
		public enum Side
		{
			Self,
			Enemy,
			// ReportBonusItemValues names the Self side Attacker.
			Attacker = Self
		}

		public readonly ReportBonusType Type;
		public readonly bool IsPositive;

		public readonly Dictionary<ReportBonusItemKey, ReportBonusItemValues> Items = new Dictionary<ReportBonusItemKey, ReportBonusItemValues>();

		public ReportBonus(ReportBonusType type, bool isPositive)
		{
			Type = type;
			IsPositive = isPositive;
		}

		public void Add(ReportBonusItemKey info, float value, ReportBonusValueType valueType, Side side)
		{
			// Creating the entry on first use lets repeated adds for one key land in the same
			// values object.
			if (!Items.ContainsKey(info))
			{
				Items[info] = new ReportBonusItemValues();
			}

			Items[info].AddValue(side, value, valueType);
		}

		public ReportBonusValue? GetValue(Side side)
		{
			ReportBonusValue? res = null;
			foreach (ReportBonusItemValues pair in Items.Values)
			{
				ReportBonusValue? value = pair.GetValue(side);
				if (!value.HasValue)
				{
					continue;
				}

				// The first value is appended onto the default struct, and items with nothing for
				// the side are skipped, so null means no item had a value.
				res = res.GetValueOrDefault().Append(value.Value);

			}

			return res;
		}
		
		/// <summary>
		/// The enum's integer value indexes the localized names, so their order must match the
		/// enum's.
		/// </summary>
		public string Name { get { return Language.ReportsStatisticsDialog.ReportBonusType[(int)Type]; }}
	}
}
