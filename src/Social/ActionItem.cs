/*
 * Bindable tile from the "Social/ActionItem" template with a text label and an icon texture, which
 * forwards Click to its Clicked subscribers; SocialPanel uses two of these as its link and restore
 * choices.
 */
namespace Social
{
    public class ActionItem : DynamicControl
    {
        #region Props
        private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

        public ActionItem() : base("Social/ActionItem")
        {
        }

        public EZData.Property<string> TextProperty
        {
            get { return _privateTextProperty; }
        }

        public string Text
        {
            get { return TextProperty.GetValue(); }
            set { TextProperty.SetValue(value); }
        }

        private readonly EZData.Property<UnityEngine.Texture2D> _privateIconProperty = new EZData.Property<UnityEngine.Texture2D>();

        public EZData.Property<UnityEngine.Texture2D> IconProperty
        {
            get { return _privateIconProperty; }
        }

        public UnityEngine.Texture2D Icon
        {
            get { return IconProperty.GetValue(); }
            set { IconProperty.SetValue(value); }
        }
        #endregion

        #region Delegates
        public event EmptyHandler Clicked;
        #endregion

        /// <summary>
        /// Raises Clicked with no arguments; when nothing is subscribed, the call does nothing.
        /// </summary>
        public void Click()
        {
            if (Clicked != null)
                Clicked();
        }
    }
}
