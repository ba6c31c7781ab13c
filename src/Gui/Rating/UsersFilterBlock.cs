using Data;
using EZData;
using Braredex.Vikings.Server.API;

namespace Gui.Rating
{
    /// <summary>
    /// A bindable control for choosing a rating type and a period, each through its own dialog.
    /// Both dialog callbacks go through SetFilter, which keeps the current value of the other
    /// setting. For Cities, SetFilter forces the Day period and disables the period selector. It
    /// then raises Changed with the resulting pair.
    /// </summary>
    public class UsersFilterBlock : DynamicControl
    {
        private RatingType _type;
        private RatingPeriodType _period;

        /// <summary>
        /// A public delegate field rather than an event, so outside code can also replace or invoke
        /// it.
        /// </summary>
        public Parameter2Handler<RatingType, RatingPeriodType> Changed;

        public UsersFilterBlock()
            : base("Ratings/Users/FilterBlock")
        {
        }

        #region TypeText Property

        private readonly Property<string> _privateTypeTextProperty = new Property<string>();

        public Property<string> TypeTextProperty
        {
            get { return _privateTypeTextProperty; }
        }

        public string TypeText
        {
            get { return TypeTextProperty.GetValue(); }
            set { TypeTextProperty.SetValue(value); }
        }

        #endregion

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

        #region IsPeriodEnabled Property

        private readonly Property<bool> _privateIsPeriodEnabledProperty = new Property<bool>();

        public Property<bool> IsPeriodEnabledProperty
        {
            get { return _privateIsPeriodEnabledProperty; }
        }

        public bool IsPeriodEnabled
        {
            get { return IsPeriodEnabledProperty.GetValue(); }
            set { IsPeriodEnabledProperty.SetValue(value); }
        }

        #endregion

        public void TypeClick()
        {
            // The lambda keeps the current period, but SetFilter still replaces it with Day if
            // Cities is chosen.
            PanelManager.ShowRatingTypeDialog(_type, type => { SetFilter(type, _period); });
        }

        public void PeriodClick()
        {
            PanelManager.ShowRatingPeriodDialog(_period, period => { SetFilter(_type, period); });
        }

        public void SetFilter(RatingType type, RatingPeriodType period)
        {
            _type = type;
            _period = period;

            // Example: choosing Cities while the period is Week results in Cities with Day, and
            // the period selector becomes disabled.
            if (_type == RatingType.Cities) _period = RatingPeriodType.Day;

            IsPeriodEnabled = _type != RatingType.Cities;
            TypeText = LanguageHelper.GetRatingType(_type);
            PeriodText = LanguageHelper.GetRatingPeriod(_period);

            // Fires on every call, including when nothing changed.
            FireChanged();
        }

        private void FireChanged()
        {
            if (Changed != null) Changed(_type, _period);
        }
    }
}
