/*
 * A search field that passes its text to Changed subscribers when Find is clicked.
 */
using EZData;

namespace Gui.Rating
{
    /// <summary>
    /// The search field over the clan ratings: Find (or submitting the field) hands the text on.
    /// </summary>
    public class AlliancesFilterBlock : DynamicControl
    {
        private readonly Property<string> _privateFilterTextProperty = new Property<string>();

        public AlliancesFilterBlock()
            : base("Rating/AlliancesFilterBlock")
        {
        }

        public event ParameterHandler<string> Changed;

        public Property<string> FilterTextProperty { get { return _privateFilterTextProperty; } }
        public string FilterText { get { return FilterTextProperty.GetValue(); } set { FilterTextProperty.SetValue(value); } }

        public void FindClick()
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            if (Changed != null)
            {
                // A null field is sent as an empty string and surrounding spaces are cut, so "
                // Wolves " is sent as "Wolves".
                Changed((FilterText ?? string.Empty).Trim());
            }
        }

        public override void Clean()
        {
            // Subscribers are dropped before the base cleanup, so a cleaned block keeps no
            // reference to them.
            Changed = null;
            base.Clean();
        }
    }
}
