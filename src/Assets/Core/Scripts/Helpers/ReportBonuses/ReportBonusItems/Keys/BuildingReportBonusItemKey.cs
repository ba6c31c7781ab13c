/*
 * Key for a report bonus row tied to a building type, compared, ordered and hashed by the base
 * Type plus BuildingType. Name does not index by BuildingType itself: it resolves the main-city
 * building info once and indexes localized names by that info's Id.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems.Keys
{
    public class BuildingReportBonusItemKey : ReportBonusItemKey
    {
        public readonly DictionaryInfo.BuildingType BuildingType;
        /// <summary>
        /// A value of -1 marks the Id as not looked up yet; any non-negative Id found is kept for
        /// later reads of Name.
        /// </summary>
        private int _id = -1;

        public BuildingReportBonusItemKey(DictionaryInfo.BuildingType buildingType)
            : base(ReportBonusItemType.Building)
        {
            BuildingType = buildingType;
        }

        public override string Name
        {
            get
            {
                // The lookup runs on the first read of Name and always queries CityType.MainCity.
                if (_id < 0)
                {
                    _id = DataHelper.GetBuildingInfo(BuildingType, CityType.MainCity).Id;
                }

                return Language.ReportsStatisticsDialog.BuildingType[_id];
            }
        }

        public override bool Equals(ReportBonusItemKey other)
        {
            return other is BuildingReportBonusItemKey && ((BuildingReportBonusItemKey)other).BuildingType == BuildingType;
        }

        public override int CompareTo(ReportBonusItemKey other)
        {
            var value = base.CompareTo(other);

            if (value != 0)
            {
                return value;
            }

            // Ties on Type are broken by BuildingType.
            return BuildingType.CompareTo(((BuildingReportBonusItemKey)other).BuildingType);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ReportBonusItemKey);
        }

        public override int GetHashCode()
        {
            // This uses the same layout as the other keys: Type in the low bits, BuildingType
            // shifted left by 8.
            return base.GetHashCode() | (int)BuildingType << 8;
        }
    }
}
