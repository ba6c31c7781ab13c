using EZData;

namespace Gui.Rating
{
    /// <summary>A line of information over the clan ratings, such as why a search was not made.</summary>
    public class AllianceInfoTile : DynamicControl
    {
        private readonly Property<string> _privateTextProperty = new Property<string>();

        public AllianceInfoTile()
            : base("Rating/AllianceInfoTile")
        {
        }

        public Property<string> TextProperty { get { return _privateTextProperty; } }
        public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }
    }
}
