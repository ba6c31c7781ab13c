/*
 * Describes one group of report bonuses: whether it counts as positive, the keys it contributes
 * under each ReportBonusType, and an ordered list that maps sets of filter flags to value types.
 * Instances come only from the CreateSimple overloads, which all lead to the private constructor;
 * the narrower overloads wrap a single type and key, or a bare ReportBonusItemType, into the
 * dictionary form. GetValueType then uses the order of Filters to classify a value for a given
 * filter.
 */
using System.Collections.Generic;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems.Keys;
using UnityEngine;

namespace Assets.Core.Scripts.Helpers.ReportBonuses
{
    public class ReportBonusItemInfo
    {
        public readonly bool IsPositive;
        public readonly Dictionary<ReportBonusType, ReportBonusItemKey> Types;
        /// <summary>
        /// Order matters here, because GetValueType returns on the first match, so earlier pairs
        /// win when several contain the requested flags.
        /// </summary>
        public readonly KeyValuePair<ReportBonusValueType, ReportBonusFilterType>[] Filters;

        private ReportBonusItemInfo(bool isPositive, KeyValuePair<ReportBonusValueType, ReportBonusFilterType>[] filters, Dictionary<ReportBonusType, ReportBonusItemKey> types)
        {
            IsPositive = isPositive;
            Types = types;
            Filters = filters;
        }

        /// <summary>
        /// Returns the key of the first pair whose filter has every bit of value set, else
        /// Undefined. Example: with pairs (Required, A|B) then (Info, B), asking for B gives
        /// Required, and A|C matches neither and gives Undefined; a zero value matches the first
        /// pair.
        /// </summary>
        public ReportBonusValueType GetValueType(ReportBonusFilterType value)
        {
            foreach (var pair in Filters)
            {
                if ((pair.Value & value) == value)
                {
                    return pair.Key;
                }
            }

            return ReportBonusValueType.Undefined;
        }

        public static ReportBonusItemInfo CreateSimple(bool isPositive, KeyValuePair<ReportBonusValueType, ReportBonusFilterType>[] filters, Dictionary<ReportBonusType, ReportBonusItemKey> types)
        {
            return new ReportBonusItemInfo(isPositive, filters, types);
        }

        public static ReportBonusItemInfo CreateSimple(bool isPositive, KeyValuePair<ReportBonusValueType, ReportBonusFilterType>[] filters, ReportBonusType type, ReportBonusItemKey key)
        {
            return CreateSimple(isPositive, filters, new Dictionary<ReportBonusType, ReportBonusItemKey>
                {
                    { type, key }
                });
        }

        public static ReportBonusItemInfo CreateSimple(bool isPositive, KeyValuePair<ReportBonusValueType, ReportBonusFilterType>[] filters, ReportBonusType type, ReportBonusItemType key)
        {
            return CreateSimple(isPositive, filters, type, new ReportBonusItemKey(key));
        }
    }
}
