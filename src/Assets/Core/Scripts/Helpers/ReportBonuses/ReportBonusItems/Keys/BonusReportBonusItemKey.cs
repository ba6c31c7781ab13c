/*
 * Key for a report bonus row tied to a BonusType: it extends the base key, which uses Type alone,
 * so equality, ordering and hashing also use BonusType, and Name looks up localized text indexed
 * by the BonusType value.
 */
using Braredex.Vikings.Server.API;

namespace Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems.Keys
{
    public class BonusReportBonusItemKey : ReportBonusItemKey
    {
        public readonly BonusType BonusType;

        public BonusReportBonusItemKey(BonusType bonusType) : base(ReportBonusItemType.Bonus)
        {
            BonusType = bonusType;
        }

        public override string Name
        {
            get
            {
                return Language.ReportsStatisticsDialog.BonusType[(int)BonusType];
            }
        }

        public override bool Equals(ReportBonusItemKey other)
        {
            return other is BonusReportBonusItemKey && ((BonusReportBonusItemKey)other).BonusType == BonusType;
        }

        /// <summary>
        /// Type decides first, and BonusType only breaks ties between keys of equal Type.
        /// </summary>
        public override int CompareTo(ReportBonusItemKey other)
        {
            var value = base.CompareTo(other);

            if (value != 0)
            {
                return value;
            }

            return BonusType.CompareTo(((BonusReportBonusItemKey)other).BonusType);
        }

        /// <summary>
        /// A null obj or an obj that is not a key becomes null, which the typed Equals reports as
        /// unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ReportBonusItemKey);
        }

        /// <summary>
        /// Type sits in the low bits and BonusType is shifted left by 8; a Type of 2 with a
        /// BonusType of 3 would give 2 | 768 = 770.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() | (int)BonusType << 8;
        }
    }
}
