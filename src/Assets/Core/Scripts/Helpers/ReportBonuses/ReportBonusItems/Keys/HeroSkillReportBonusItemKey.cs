/*
 * Key for a report bonus row tied to one hero skill: SkillId joins the base Type in equality,
 * ordering and hashing, and Name reads the localized skill name indexed directly by SkillId.
 */
using Braredex.Vikings.Server.API;

namespace Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems.Keys
{
    public class HeroSkillReportBonusItemKey : ReportBonusItemKey
    {
        public readonly int SkillId;

        public HeroSkillReportBonusItemKey(int skillId)
            : base(ReportBonusItemType.HeroSkill)
        {
            SkillId = skillId;
        }

        public override string Name
        {
            get
            {
                // SkillId is used as an array index, so it must fall inside the heroSkill table.
                return Language.ReportsStatisticsDialog.heroSkill[SkillId];
            }
        }

        public override bool Equals(ReportBonusItemKey other)
        {
            return other is HeroSkillReportBonusItemKey && ((HeroSkillReportBonusItemKey)other).SkillId == SkillId;
        }

        public override int CompareTo(ReportBonusItemKey other)
        {
            var value = base.CompareTo(other);

            if (value != 0)
            {
                return value;
            }

            // Among keys of equal Type, the smaller SkillId sorts first.
            return SkillId.CompareTo(((HeroSkillReportBonusItemKey)other).SkillId);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ReportBonusItemKey);
        }

        public override int GetHashCode()
        {
            // A SkillId of 5 with a Type of 1 would give 1 | 1280 = 1281.
            return base.GetHashCode() | SkillId << 8;
        }
    }
}
