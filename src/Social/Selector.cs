/*
 * Captioned container from the "Social/Selector" template whose added children go under its
 * "childs" object instead of its root.
 */
using UnityEngine;

namespace Social
{
    public class Selector : DynamicControl
    {
        private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

        public Selector() : base("Social/Selector")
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
        /// Content added to the selector lands under "childs". The instance must already exist when
        /// children are placed, because its transform is read here.
        /// </summary>
        public override Transform ContentTransform
        {
            get
            {
                return Instance.transform.Find("childs");
            }
        }
    }
}
