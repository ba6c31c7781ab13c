/*
 * A bindable option button that carries an arbitrary value and passes it back through Clicked when
 * its tile is clicked. Its text is colored once at construction, according to whether it starts
 * active.
 */
using EZData;

namespace Gui.Ratings
{
    public class DialogRadioButton : DynamicControl
    {
        /// <summary>
        /// Boxed value, for example a rating enum member, that the owning dialog casts back in its
        /// click handler.
        /// </summary>
        private readonly object _value;

        public DialogRadioButton(string text, object value, bool isActive, string prefab)
            : base(prefab)
        {
            IsActive = isActive;
            // The text color is fixed here, so setting IsActive later does not recolor the text.
            Text = FormatText(text, isActive);

            _value = value;
        }

        public event ParameterHandler<object> Clicked;

        #region Text Property

        private readonly Property<string> _privateTextProperty = new Property<string>();

        public Property<string> TextProperty
        {
            get { return _privateTextProperty; }
        }

        public string Text
        {
            get { return TextProperty.GetValue(); }
            set { TextProperty.SetValue(value); }
        }

        #endregion

        #region IsActive Property

        private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();

        public Property<bool> IsActiveProperty
        {
            get { return _privateIsActiveProperty; }
        }

        public bool IsActive
        {
            get { return IsActiveProperty.GetValue(); }
            set { IsActiveProperty.SetValue(value); }
        }

        #endregion

        public void ClickTile()
        {
            if (Clicked != null) Clicked(_value);
        }

        protected virtual string FormatText(string text, bool isActive)
        {
            // Wraps the text in a color tag, for example "[8E0802]Day[-]" for the active option.
            return string.Format("[{0}]{1}[-]", isActive ? "8E0802" : "553615", text);
        }
    }
}
