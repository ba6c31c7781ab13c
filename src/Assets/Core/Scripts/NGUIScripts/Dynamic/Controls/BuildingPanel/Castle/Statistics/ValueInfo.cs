/*
 * Formats a number for one row of the castle statistics panel. The row's look comes from a preset:
 * how many decimals to keep, whether to print an explicit sign, what suffix to add, and whether
 * positive values are the good direction. The constructor is private, so only the static presets
 * exist. The units preset is built lazily and rebuilt when the localized units word changes.
 */
using System;
using UnityEngine;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics
{
    public class ValueInfo
    {
        /// <summary>
        /// Presets that pass a fourth argument round to whole numbers; the others keep the
        /// constructor's default of 2 decimals.
        /// </summary>
        public static ValueInfo SimplePositive = new ValueInfo(false, true, string.Empty, 0);
        public static ValueInfo DecimalPositive = new ValueInfo(false, true, string.Empty);
        public static ValueInfo PersentPositive = new ValueInfo(false, true, "%");
        public static ValueInfo PersentNegative = new ValueInfo(false, false, "%");
        public static ValueInfo SimplePositiveWithSign = new ValueInfo(true, true, string.Empty, 0);
        public static ValueInfo SimpleNegativeWithSign = new ValueInfo(true, false, string.Empty, 0);
        public static ValueInfo PersentPositiveWithSign = new ValueInfo(true, true, "%");
        public static ValueInfo PersentNegativeWithSign = new ValueInfo(true, false, "%");

        public static ValueInfo SimplePositiveWithUnits
        {
            get
            {
                // The preset is rebuilt on first access and again whenever Language.Common.Units
                // returns a different string, for example after a language switch.
                if (_simplePositiveWithUnits == null || Language.Common.Units != _lastUnitsLanguageValue)
                {
                    _lastUnitsLanguageValue = Language.Common.Units;
                    _simplePositiveWithUnits = new ValueInfo(false, true, " " + _lastUnitsLanguageValue, 0);
                }
                return _simplePositiveWithUnits;
            }
        }
        #region Fields
        public readonly bool ShowSign;
        /// <summary>
        /// ToString does not read this flag; StatisticItemHelper.FormatValue uses it to decide when
        /// a value should be shown in red.
        /// </summary>
        public readonly bool IsPositive;
        public readonly string Suffix;
        private readonly int _round;

        private static string _lastUnitsLanguageValue;
        private static ValueInfo _simplePositiveWithUnits;
        #endregion

        private ValueInfo(bool showSign, bool isPositive, string suffix, int round = 2)
        {
            ShowSign = showSign;
            IsPositive = isPositive;
            Suffix = suffix;
            _round = round;
        }

        #region Public
        public string ToString(double value)
        {
            // Rounding happens first, so the sign test below sees the rounded value. With _round
            // 2, 1.236 becomes 1.24.
            value = Math.Round(value, _round);
            // For "%" the suffix is not appended here; the helper is called with true as its third
            // argument instead. With ShowSign, the absolute value is formatted so the sign
            // prepended below is not doubled.
            string result = Suffix == "%" ?
                Helper.FormatNumberWithSeparator(ShowSign ? Math.Abs(value) : value, ",", true) : string.Format("{0}{1}",
                    Helper.FormatNumberWithSeparator(ShowSign ? Math.Abs(value) : value, ",", false), Suffix);
            if (ShowSign)
                result = string.Format("{0}{1}", Mathf.Approximately((float)value, 0f) ? string.Empty : value > 0 ? "+" : "-", result);

            return result;
        }
        #endregion
    }
}
