/*
 * Base key for report bonus rows, identified by Type alone; the subclasses call back into
 * CompareTo and GetHashCode here, so Type stays the primary part of their order and hash.
 */
using System;

namespace Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems.Keys
{
    public class ReportBonusItemKey : IEquatable<ReportBonusItemKey>, IComparable<ReportBonusItemKey>
    {
        public readonly ReportBonusItemType Type;

        public ReportBonusItemKey(ReportBonusItemType type)
        {
            Type = type;
        }

        public virtual string Name
        {
            get
            {
                return Language.ReportsStatisticsDialog.ReportBonusItemType[(int)Type];
            }
        }

        public virtual bool Equals(ReportBonusItemKey other)
        {
            return Type == other.Type;
        }

        public virtual int CompareTo(ReportBonusItemKey other)
        {
            // Subtracting the enum values sorts keys by ascending Type; only the sign and zero
            // carry meaning.
            return Type - other.Type;
        }

        public override int GetHashCode()
        {
            // Subclasses OR their own field in from bit 8 upward, leaving this value in the low
            // bits.
            return (int)Type;
        }
    }
}
