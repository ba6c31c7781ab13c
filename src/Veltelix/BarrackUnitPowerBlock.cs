/*
 * Shows a unit's type title and the unit types it is strong and weak against. CreateControls reads
 * the selected unitId from Data and looks up the unit type's attack priorities. It splits those
 * entries by the sign of their value and adds one characteristics row per index, pairing weak and
 * strong types. The rows are placed under the prefab's Table child.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

namespace Veltelix
{
    public class BarrackUnitPowerBlock : BaseBlock
    {
        private readonly Property<string> _privateStrengthsProperty = new Property<string>();
        private readonly Property<string> _privateWeaknessesProperty = new Property<string>();
        private readonly Property<string> _privateUnitTypeTitleProperty = new Property<string>();

        /// <summary>
        /// The prefab path is a parameter so subclasses such as the scout block can swap the
        /// layout.
        /// </summary>
        public BarrackUnitPowerBlock(string prefab = "BuildingsPanel/Barrack/Unit/BarrackUnitPowerBlock") : base(prefab)
        {
        }

        public Property<string> StrengthsProperty
        {
            get { return _privateStrengthsProperty; }
        }

        public string Strengths
        {
            get { return StrengthsProperty.GetValue(); }
            set { StrengthsProperty.SetValue(value); }
        }

        public Property<string> WeaknessesProperty
        {
            get { return _privateWeaknessesProperty; }
        }

        public string Weaknesses
        {
            get { return WeaknessesProperty.GetValue(); }
            set { WeaknessesProperty.SetValue(value); }
        }

        public Property<string> UnitTypeTitleProperty
        {
            get { return _privateUnitTypeTitleProperty; }
        }

        public string UnitTypeTitle
        {
            get { return UnitTypeTitleProperty.GetValue(); }
            set { UnitTypeTitleProperty.SetValue(value); }
        }

        public override UnityEngine.Transform ContentTransform
        {
            get
            {
                // Children go under the Table child of the prefab instance; Transform.Find returns
                // null if there is no such child.
                return Instance.transform.Find("Table");
            }
        }

        protected override void CreateControls()
        {
            base.CreateControls();

            // NONE means no unit is selected, and the titles and rows are left unset.
            var unitId = this.Data.Get<UnitId>("unitId");
            if (unitId == UnitId.NONE)
                return;
            var unit = CoreBase.Game.Dictionary.Units[unitId];
            UnitTypeTitle = Language.Units_Dialog.UnitType + " " + (string)Language.Units_Dialog.UnitTypes[(int)unit.Type];
            Strengths = Language.Units_Dialog.StrongAgainst + ":";
            Weaknesses = Language.Units_Dialog.WeekAgainst + ":";
            var list = CoreBase.Game.Dictionary.AttackPriorities[unit.Type].List;
            var weak = new System.Collections.Generic.List<UnitType>();
            var strength = new System.Collections.Generic.List<UnitType>();
            foreach (var attackPriorityData in list)
            {
                // A negative priority puts a type in the weak list and a positive one in the
                // strong list; zero puts it in neither.
                if (attackPriorityData.Value.Value < 0)
                    weak.Add(attackPriorityData.Value.Type);
                if (attackPriorityData.Value.Value > 0)
                    strength.Add(attackPriorityData.Value.Type);
            }
            // There is one row per index up to the longer list, and the shorter side is padded
            // with NONE. Example: weak [Cavalry] and strong [Archer, Siege] give the rows
            // (Cavalry, Archer) and (NONE, Siege).
            int max = weak.Count > strength.Count ? weak.Count : strength.Count;
            for (int i = 0; i < max; ++i)
            {
                var weakId = i < weak.Count ? weak[i] : UnitType.NONE;
                var strengthId = i < strength.Count ? strength[i] : UnitType.NONE;
                AddChild<BarrackUnitCharacteristicsItem>(new BarrackUnitCharacteristicsItem(unit.Type, weakId, strengthId));
            }
        }
    }
}
