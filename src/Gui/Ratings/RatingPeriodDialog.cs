/*
 * A compact dialog listing rating periods as radio buttons. The current period and the callback to
 * run are read from the dialog's Data under the keys "active" and "action". Clicking an option
 * runs the callback with that period, or logs a warning if there is none, and then goes back one
 * panel.
 */
using System;
using Data;
using Braredex.Vikings.Server.API;

namespace Gui.Ratings
{
    public class RatingPeriodDialog : CompactDialog
    {
        public RatingPeriodDialog()
            : base("EmptyDialogWithShading")
        {
        }

        protected virtual void AddTopSpacing(DynamicControl layout)
        {
            AddCompactControl(layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(17)));
        }

        protected virtual void AddBottomSpacing(DynamicControl layout)
        {
            AddCompactControl(layout.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(26)));
        }

        protected override void CreateControls()
        {
            base.CreateControls();

            AddCompactControl(AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.Ranking_Dialog.Connected_Win_Name_RankingPeriod)));

            var layout = AddChild<AlertBackgroundControl>();

            AddTopSpacing(layout);

            // The option equal to this value is drawn as active.
            var active = Data.Get<RatingPeriodType>("active");

            var values = Enum.GetValues(typeof (RatingPeriodType));
            // Starts at 1, so the first value returned by Enum.GetValues, in underlying-value
            // order, is never offered.
            for (var i = 1; i < values.Length; i++)
            {
                var value = (RatingPeriodType)values.GetValue(i);

                var button = IoCSetup.Resolve<DialogRadioButton>(LanguageHelper.GetRatingPeriod(value), value, value == active, "Common/DialogRadioButtonGold");
                button.Clicked += ItemClickedHandler;

                AddCompactControl(layout.AddChild<DialogRadioButton>(button));
            }

            AddBottomSpacing(layout);
        }

        private void ItemClickedHandler(object value)
        {
            var selected = (RatingPeriodType)value;

            var action = Data.Get<Action<RatingPeriodType>>("action");
            if (action != null)
            {
                action(selected);
            }
            else
            {
                CoreBase.LogWarning("No action for RatingPeriodType dialog. Item selected: {0}", selected);
            }

            // Runs after the callback, so the dialog also closes when no action was supplied.
            PanelManager.Back();
        }
    }
}
