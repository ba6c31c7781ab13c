/*
 * A bindable header whose text is set once from the constructor argument. The isMainBlock
 * parameter is accepted but not used.
 */
using EZData;

namespace Gui.Rating
{
    public class MyHeaderBlock : DynamicControl
    {
        public MyHeaderBlock(string text, bool isMainBlock = true, string prefabName = "Ratings/My/HeaderBlock")
            : base(prefabName)
        {
            Text = text;
        }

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
    }
}
