/*
 * Shows a unit's attack, defence and health in the barrack with any bonus applied. Each Fill
 * method takes one of two paths. With a nonzero bonus, it writes the boosted total plus a details
 * string that splits the value into its base and bonus parts. With a zero bonus, it writes the
 * plain base value and empties the details. The details strings live in bindable string properties
 * next to the base class's value properties.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using NguiWidget = NGUI.Meshing.NguiWidget;

namespace Veltelix
{
    public class BarrackCharacteristicsBlock : global::BarrackCharacteristicsBlock
    {
        /// <summary>
        /// Backing stores for the three details strings: the Property accessors expose them for
        /// binding, and the string wrappers read and write them.
        /// </summary>
        private readonly Property<string> _privateAttackValueDetailsProperty = new Property<string>();
        private readonly Property<string> _privateDefenceValueDetailsProperty = new Property<string>();
        private readonly Property<string> _privateHPValueDetailsProperty = new Property<string>();

        public BarrackCharacteristicsBlock() : base("BuildingsPanel/Barrack/Unit/BarrackUnitCharacteristicsBlock")
        {
        }

        public Property<string> AttackValueDetailsProperty
        {
            get { return _privateAttackValueDetailsProperty; }
        }

        public string AttackValueDetails
        {
            get { return AttackValueDetailsProperty.GetValue(); }
            set { AttackValueDetailsProperty.SetValue(value); }
        }

        public Property<string> DefenceValueDetailsProperty
        {
            get { return _privateDefenceValueDetailsProperty; }
        }

        public string DefenceValueDetails
        {
            get { return DefenceValueDetailsProperty.GetValue(); }
            set { DefenceValueDetailsProperty.SetValue(value); }
        }

        public Property<string> HPValueDetailsProperty
        {
            get { return _privateHPValueDetailsProperty; }
        }

        public string HPValueDetails
        {
            get { return HPValueDetailsProperty.GetValue(); }
            set { HPValueDetailsProperty.SetValue(value); }
        }

        protected override void FillAttackValue(DictionaryInfo.Unit unit, float bonus)
        {
            // A bonus of exactly zero skips the breakdown, so the details text is emptied rather
            // than left showing a value from a previous unit.
            if (bonus != 0)
            {
                AttackValue = GetMainCharacteristicValueFloat(unit.Attack, bonus);
                AttackValueDetails = GetMainCharacteristicValueDetailsFloat(unit.Attack, bonus);
            }
            else
            {
                AttackValue = Helper.FormatNumberWithSeparator(unit.Attack);
                AttackValueDetails = string.Empty;
            }
        }

        protected override void FillDefenceValue(DictionaryInfo.Unit unit, float bonus)
        {
            if (bonus != 0)
            {
                DefenceValue = GetMainCharacteristicValueFloat(unit.Defence, bonus);
                DefenceValueDetails = GetMainCharacteristicValueDetailsFloat(unit.Defence, bonus);
            }
            else
            {
                DefenceValue = Helper.FormatNumberWithSeparator(unit.Defence);
                DefenceValueDetails = string.Empty;
            }
        }

        protected override void FillHPValue(DictionaryInfo.Unit unit, float bonus)
        {
            if (bonus != 0)
            {
                HPValue = GetMainCharacteristicValueFloat(unit.Health, bonus);
                HPValueDetails = GetMainCharacteristicValueDetailsFloat(unit.Health, bonus);
            }
            else
            {
                HPValue = Helper.FormatNumberWithSeparator(unit.Health);
                HPValueDetails = string.Empty;
            }
        }

        /// <summary>
        /// Returns value*(1+bonus) with comma separators. Totals above 1000 are rounded up first,
        /// and smaller totals are formatted unrounded.
        /// </summary>
        private static string GetMainCharacteristicValueFloat(float value, float bonus)
        {
            // Example: value 1200 and bonus 0.25 give 1500, which is above 1000, so Math.Ceiling
            // keeps 1500. Value 10 and bonus 0.15 give roughly 11.5, which is formatted without
            // rounding.
            var s = (value*(1d + bonus) > 1000d)
                ? Helper.FormatNumberWithSeparator(Math.Ceiling(value*(1d + bonus)), ",")
                : Helper.FormatNumberWithSeparator(value*(1d + bonus), ",");
            return s;
        }

        /// <summary>
        /// Builds "(base+bonus)" or "(base-bonus)". The bonus part is the absolute value of
        /// value*bonus, rounded up only above 1000, and the sign is taken from bonus.
        /// </summary>
        private static string GetMainCharacteristicValueDetailsFloat(float value, float bonus)
        {
            var bonusValueString = (Math.Abs(value*bonus) > 1000f)
                ? Helper.FormatNumberWithSeparator(
                    Math.Ceiling((double) Math.Abs(value*bonus)), ",")
                : Helper.FormatNumberWithSeparator(
                    (double) (Math.Abs(value*bonus)), ",");
            // Example: value 200 and bonus -0.1 give a bonus part of about 20 and text like
            // (200-20).
            return "(" +
                   Helper.FormatNumberWithSeparator((double) value, ",") +
                   ((bonus < 0) ? "-" : "+") +
                   bonusValueString + ")";
        }
    }
}
