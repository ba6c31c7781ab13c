/*
 * Keeps the barrack unit list's top spacing in step with DataHelper.CheckUnitResourceGain(0) and
 * rebuilds the scroll when that result changes.
 */
using NguiWidget = NGUI.Meshing.NguiWidget;
using UnityEngine;

namespace Veltelix
{
    public class BarrackUnitListContent : global::BarrackUnitListContent
    {
        /// <summary>
        /// The last CheckUnitResourceGain(0) result seen, compared on each update.
        /// </summary>
        private bool noFoodValue;

        protected override void AddTopBorder()
        {
            AddChild<TopBorderControl>(new TopBorderControl(true));
        }

        protected override void AddBottomBorder()
        {
            // This bottom border hook only records the initial check result; no border is added.
            noFoodValue = DataHelper.CheckUnitResourceGain(0);
        }

        protected override void UpdateControls()
        {
            base.UpdateControls();
            // When the check result flips, the scroll is emptied and refilled, so the spacing
            // matches the new result.
            if (noFoodValue != DataHelper.CheckUnitResourceGain(0))
            {
                RefillPanel();
                noFoodValue = DataHelper.CheckUnitResourceGain(0);
            }
        }

        protected override void FillPanel()
        {
            // The spacing is 38 when the check is false and 22 when it is true, and it is added
            // before the base items.
            if (DataHelper.CheckUnitResourceGain(0) == false)
                _scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(38));
            else
                _scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(22));

            base.FillPanel();
        }

        private void RefillPanel()
        {
            _scroll.CleanChilds();
            FillPanel();
        }
    }
}
