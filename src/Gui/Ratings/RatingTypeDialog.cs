/*
 * A compact dialog listing rating types as radio buttons, the counterpart of the period dialog.
 * The current type and the callback come from the dialog's Data under the keys "active" and
 * "action". Clicking an option runs the callback with that type, or logs a warning if there is
 * none, and then goes back one panel.
 */
using System;
using Data;
using Braredex.Vikings.Server.API;

namespace Gui.Ratings
{
    public class RatingTypeDialog : CompactDialog
    {
        public RatingTypeDialog()
            : base("EmptyDialogWithShading")
        {
        }

        protected virtual void AddTopSpacing(DynamicControl background)
        {
            AddCompactControl(background.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(17)));
        }

        protected virtual void AddBottomSpacing(DynamicControl background)
        {
            AddCompactControl(background.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(26)));
        }

        protected override void CreateControls()
        {
            base.CreateControls();

            AddCompactControl(AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.Ranking_Dialog.Connected_Win_Name_RankingCategory)));

            var layout = AddChild<AlertBackgroundControl>();

            AddTopSpacing(layout);

            var active = Data.Get<RatingType>("active");

            var values = Enum.GetValues(typeof(RatingType));
            // Starts at 1, which skips the first value in underlying-value order. Alliances is
            // also skipped below because it has its own tab.
            for (var i = 1; i < values.Length; i++)
            {
                var value = (RatingType)values.GetValue(i);
                if (value == RatingType.Alliances) continue;

                var button = IoCSetup.Resolve<DialogRadioButton>(LanguageHelper.GetRatingType(value), value, value == active, "Common/DialogRadioButtonGold");
                button.Clicked += ItemClickedHandler;

                AddCompactControl(layout.AddChild<DialogRadioButton>(button));
            }

            AddBottomSpacing(layout);
        }

        private void ItemClickedHandler(object value)
        {
            var selected = (RatingType)value;

            // The callback is read at click time, so it must be of type Action<RatingType> under
            // "action". Otherwise it reads as null and only the warning is logged.
            var action = Data.Get<Action<RatingType>>("action");
            if (action != null)
            {
                action(selected);
            }
            else
            {
                CoreBase.LogWarning("No action for RatingType dialog. Item selected: {0}", selected);
            }

           // Closes the dialog whether or not the callback ran.
           PanelManager.Back();
        }
    }
}
