/*
 * Holds the bindable display data for one material at one class: its icon, its class background, a
 * coloured class label and a count text. The constructor fills everything except Count, which the
 * owning combination block updates as the slider moves. The passed control is used only to load
 * the two images into this context's properties.
 */
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class MaterialCombineContext : Context
    {
        /// <summary>
        /// The material id picks the icon from the game dictionary; the class type picks both the
        /// background resource and the label colour.
        /// </summary>
        public MaterialCombineContext(int materialId, MaterialClassType classType, DynamicControl control)
        {
            control.SetImage(ImageProperty, CoreBase.Game.Dictionary.Materials[materialId].Icon, false);
            control.SetImageFromResource(MaterialClassProperty,
                                         DataHelper.GetMaterialBackgroundPath(classType));
            // Wraps the class name in an NGUI colour tag: colour C and name N produce "[C]N[-]".
            Label = string.Format("[{0}]{1}[-]", DataHelper.GetMaterialClassTypeColor(classType),
                                  (string)Language.Forge_Dialog.Material_Types[(int)classType]);
        }

        private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

        public Property<Texture2D> ImageProperty
        {
            get { return _privateImageProperty; }
        }

        [Value]
        public Texture2D Image
        {
            get { return ImageProperty.GetValue(); }
            set { ImageProperty.SetValue(value); }
        }

        private readonly Property<Texture2D> _privateMaterialClassProperty = new Property<Texture2D>();

        public Property<Texture2D> MaterialClassProperty
        {
            get { return _privateMaterialClassProperty; }
        }

        [Value]
        public Texture2D MaterialClass
        {
            get { return MaterialClassProperty.GetValue(); }
            set { MaterialClassProperty.SetValue(value); }
        }

        private readonly Property<string> _privateLabelProperty = new Property<string>();

        public Property<string> LabelProperty
        {
            get { return _privateLabelProperty; }
        }

        [Value]
        public string Label
        {
            get { return LabelProperty.GetValue(); }
            set { LabelProperty.SetValue(value); }
        }

        /// <summary>
        /// Already formatted with separators by the owner, so it is bound as text rather than as a
        /// number.
        /// </summary>
        private readonly Property<string> _privateCountProperty = new Property<string>();

        public Property<string> CountProperty
        {
            get { return _privateCountProperty; }
        }

        [Value]
        public string Count
        {
            get { return CountProperty.GetValue(); }
            set { CountProperty.SetValue(value); }
        }

        private readonly Property<string> _privateMaterialNameProperty = new Property<string>();

        public Property<string> MaterialNameProperty
        {
            get { return _privateMaterialNameProperty; }
        }

        [Value]
        public string MaterialName
        {
            get { return MaterialNameProperty.GetValue(); }
            set { MaterialNameProperty.SetValue(value); }
        }

    }
