/*
 * Text control from the "Social/Description" template whose preferred size follows the height of
 * its rendered label.
 */
namespace Social
{
    public class Description : DynamicControl
    {
        private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

        public Description() : base("Social/Description")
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

        /// <summary>
        /// Before returning the base size, passes the local height of the child "Label" to the size
        /// controller as labelHeight, so the reported size grows with wrapped text. When the
        /// instance or the controller is missing, or no label component is found, the base size is
        /// returned unchanged.
        /// </summary>
        public override Point PreferableSize
        {
            get
            {
                if (Instance && _preferableSizeController)
                {
                    var parent = Instance.transform.Find("Label").GetComponent<UILabelBase>();
                    if (parent)
                    {
                        var texture = parent.GetComponent<UILabelBase>();
                        if (texture)
                        {
                            _preferableSizeController.SetParameter("labelHeight", (int)parent.localSize.y);
                        }
                    }
                }               
                return base.PreferableSize;
            }
        }
    }
}
