/*
 * Represents one external service in the social panels: the service name and icon, an optional
 * description, and a button whose text, enabled state and position are bindable. The Social it
 * represents is fixed at construction. Panel handlers receive the item itself through Clicked and
 * read its Social. Panels set Active, ButtonText, Description and visibility after construction to
 * suit their purpose.
 */
using UnityEngine;

namespace Social
{
    public class SocialItem : DynamicControl
    {
        #region Props
        private readonly EZData.Property<bool> _privateActiveProperty = new EZData.Property<bool>();

        public EZData.Property<bool> ActiveProperty
        {
            get { return _privateActiveProperty; }
        }

        /// <summary>
        /// Set by the panels: LinkPanel uses it to tell whether the service is linked, and
        /// RestorePanel always clears it.
        /// </summary>
        public bool Active
        {
            get { return ActiveProperty.GetValue(); }
            set { ActiveProperty.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateButtonTextProperty = new EZData.Property<string>();

        public EZData.Property<string> ButtonTextProperty
        {
            get { return _privateButtonTextProperty; }
        }

        public string ButtonText
        {
            get { return ButtonTextProperty.GetValue(); }
            set { ButtonTextProperty.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateSocialNameProperty = new EZData.Property<string>();

        public EZData.Property<string> SocialNameProperty
        {
            get { return _privateSocialNameProperty; }
        }

        public string SocialName
        {
            get { return SocialNameProperty.GetValue(); }
            set { SocialNameProperty.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

        public EZData.Property<string> DescriptionProperty
        {
            get { return _privateDescriptionProperty; }
        }

        public string Description
        {
            get { return DescriptionProperty.GetValue(); }
            set { DescriptionProperty.SetValue(value); }
        }

        private readonly EZData.Property<bool> _privateDescriptionVisibleProperty = new EZData.Property<bool>();

        public EZData.Property<bool> DescriptionVisibleProperty
        {
            get { return _privateDescriptionVisibleProperty; }
        }

        /// <summary>
        /// Changing visibility also moves the button. Its y is -373 while the description is shown
        /// and -290 when hidden, so the button sits lower when the text is visible.
        /// </summary>
        public bool DescriptionVisible
        {
            get { return DescriptionVisibleProperty.GetValue(); }
            set 
            { 
                DescriptionVisibleProperty.SetValue(value);
                ButtonPosition = new Vector3(0, value ? -373 : -290, 0);
            }
        }

        private readonly EZData.Property<Vector3> _privateButtonPositionProperty = new EZData.Property<Vector3>();

        public EZData.Property<Vector3> ButtonPositionProperty
        {
            get { return _privateButtonPositionProperty; }
        }

        /// <summary>
        /// Set by DescriptionVisible, so a value written here directly is overwritten the next time
        /// visibility changes.
        /// </summary>
        public Vector3 ButtonPosition
        {
            get { return ButtonPositionProperty.GetValue(); }
            set { ButtonPositionProperty.SetValue(value); }
        }

        private readonly EZData.Property<Texture2D> _privateIconProperty = new EZData.Property<Texture2D>();

        public EZData.Property<Texture2D> IconProperty
        {
            get { return _privateIconProperty; }
        }

        public Texture2D Icon
        {
            get { return IconProperty.GetValue(); }
            set { IconProperty.SetValue(value); }
        }

        private readonly EZData.Property<bool> _privateButtonEnabledProperty = new EZData.Property<bool>();

        public EZData.Property<bool> ButtonEnabledProperty
        {
            get { return _privateButtonEnabledProperty; }
        }

        public bool ButtonEnabled
        {
            get { return ButtonEnabledProperty.GetValue(); }
            set { ButtonEnabledProperty.SetValue(value); }
        }
        #endregion

        #region Delegates
        public event ParameterHandler<SocialItem> Clicked;
        #endregion

        /// <summary>
        /// Passes this item to the handlers, so one handler can serve every item and act on its
        /// Social. With no subscribers, nothing happens.
        /// </summary>
        public void Click()
        {
            if (Clicked != null)
                Clicked(this);
        }

        /// <summary>
        /// social must be non-null, because its Name and ImagePath are read here. By default the
        /// description is visible, so the button starts at y -373, and the button is enabled.
        /// </summary>
        public SocialItem(Social social) : base("Social/SocialItem")
        {
            Social = social;

            SocialName = Social.Name;
            DescriptionVisible = true;

            SetImageFromResource(IconProperty, social.ImagePath, false);

            ButtonEnabled = true;
        }

        /// <summary>
        /// The private setter keeps the item tied to the service it was built with.
        /// </summary>
        public Social Social { get; private set; }
    }
}
