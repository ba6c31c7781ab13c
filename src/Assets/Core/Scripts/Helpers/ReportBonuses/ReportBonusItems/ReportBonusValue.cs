/*
 * Mergeable bonus amount tagged with a type, where Required amounts take precedence over Info ones
 * and Undefined marks an empty slot. Append changes the struct and returns the updated copy, so
 * callers must store its result.
 */
using UnityEngine;

namespace Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems
{
    public struct ReportBonusValue
    {
        public float Value;
        public ReportBonusValueType Type;

        public ReportBonusValue Append(ReportBonusValue value)
        {
            return Append(value.Value, value.Type);
        }

        /// <summary>
        /// An Undefined slot takes the incoming value and type; Required sums only further Required
        /// values; Info sums Info values but is replaced outright by a Required value. Example:
        /// Info 5, then Info 3 gives Info 8, then Required 2 gives Required 2, after which Info 4
        /// is ignored.
        /// </summary>
        public ReportBonusValue Append(float value, ReportBonusValueType type)
        {
            switch (Type)
            {
                case ReportBonusValueType.Undefined:
                    Value = value;
                    Type = type;
                    break;
                case ReportBonusValueType.Required:
                    if (type == ReportBonusValueType.Required)
                    {
                        Value += value;
                    }
                    break;
                case ReportBonusValueType.Info:
                    if (type == ReportBonusValueType.Info)
                    {
                        Value += value;
                    }
                    else if (type == ReportBonusValueType.Required)
                    {
                        Value = value;
                        Type = type;
                    }
                    break;
            }

            return this;
        }

        public static implicit operator float(ReportBonusValue value)
        {
            return value.Value;
        }
    }
}
