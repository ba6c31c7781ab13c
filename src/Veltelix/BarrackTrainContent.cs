/*
 * Customizes the barrack training panel with a top border and a separator of 9. It also publishes
 * a bindable IsTraining flag, refreshed on every control update from the current city's unit
 * queue.
 */
using UnityEngine;
using EZData;

namespace Veltelix
{
    public class BarrackTrainContent : global::BarrackTrainContent
    {
        private readonly Property<bool> _privateIsTrainingProperty = new Property<bool>();

        public Property<bool> IsTrainingProperty
        {
            get { return _privateIsTrainingProperty; }
        }

        public bool IsTraining
        {
            get { return IsTrainingProperty.GetValue(); }
            set { IsTrainingProperty.SetValue(value); }
        }

        protected override void UpdateControls()
        {
            base.UpdateControls();
            var city = CoreBase.Game.User.CurrentCity;
            // An empty unit queue means nothing is training.
            IsTraining = !(city.UnitsQueue.Count == 0);
        }

        protected override void AddTopBorder()
        {
            AddChild<TopBorderControl>(new TopBorderControl(true));
        }

        protected override void AddSeparator()
        {
            AddChild<VBorderSpacingControl>(new VBorderSpacingControl(9));
        }

        protected override void VisibleChanged()
        {
            base.VisibleChanged();
            // A visibility change forces the icon block to refresh. The cast requires
            // _unitIconBlock to be this namespace's BarrackTrainingUnitIconBlock, whose FlagUpdate
            // reruns its unit update.
            if (_unitIconBlock != null)
                ((BarrackTrainingUnitIconBlock)_unitIconBlock).FlagUpdate();
        }
    }
}
