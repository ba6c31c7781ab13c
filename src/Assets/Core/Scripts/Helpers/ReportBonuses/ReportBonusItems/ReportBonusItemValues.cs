/*
 * Accumulates a report bonus value separately for the player's own side and the opposing side,
 * folding each addition into a nullable ReportBonusValue through Append.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems
{
    public class ReportBonusItemValues : IReportBonusValueGetter
    {
        /// <summary>
        /// The field stays null until the first AddValue for its side, so a null from GetValue
        /// means nothing was recorded.
        /// </summary>
        public ReportBonusValue? SelfValue;
        public ReportBonusValue? EnemyValue;

        public ReportBonusValue? GetValue(ReportBonus.Side side)
        {
            // Self reads SelfValue, and every other side reads EnemyValue.
            return side == ReportBonus.Side.Self ? SelfValue : EnemyValue;
        }

        /// <summary>
        /// The first add starts from a zeroed ReportBonusValue, and later adds follow the Required
        /// and Info merge rules in Append; any side other than Self is stored in EnemyValue.
        /// </summary>
        public void AddValue(ReportBonus.Side side, float value, ReportBonusValueType type)
        {
            if (side == ReportBonus.Side.Self)
            {
                SelfValue = SelfValue.GetValueOrDefault().Append(value, type);
            }
            else
            {
                EnemyValue = EnemyValue.GetValueOrDefault().Append(value, type);
            }
        }
    }
}
