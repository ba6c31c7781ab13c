/*
 * A bindable control that shows the chosen rating period and opens the period dialog when clicked.
 * The dialog's choice comes back through SetFilter, which stores it, updates the label and raises
 * Changed.
 */
using EZData;
using Braredex.Vikings.Server.API;

namespace Gui.Rating
{
    public class MyFilterBlock : DynamicControl
    {
        private RatingPeriodType _period;

        public event ParameterHandler<RatingPeriodType> Changed;

        public MyFilterBlock()
            : base("Ratings/My/FilterBlock")
        {
        }

        #region PeriodText Property

        private readonly Property<string> _privatePeriodTextProperty = new Property<string>();

        public Property<string> PeriodTextProperty
        {
            get { return _privatePeriodTextProperty; }
        }

        public string PeriodText
        {
            get { return PeriodTextProperty.GetValue(); }
            set { PeriodTextProperty.SetValue(value); }
        }

        #endregion

        public void PeriodClick()
        {
            // Passes the current period so the dialog marks it active, and passes SetFilter as the
            // callback run on selection.
            PanelManager.ShowRatingPeriodDialog(_period, SetFilter);
        }

        public void SetFilter(RatingPeriodType period)
        {
            _period = period;

            PeriodText = LanguageHelper.GetRatingPeriod(_period);

            // Changed is raised on every call, even when the period is the same, so subscribers
            // must ignore repeats themselves.
            if (Changed != null) Changed(period);
        }
    }
}
