/*
 * Lets the player choose how many higher-class units of a material to combine, where 4 units of
 * the class below make 1. The constructor builds From and To material contexts, sizes a slider
 * from the player's stock, and keeps both count labels in step with it. Combine passes the chosen
 * count to the caller's callback and closes the panel; Cancel closes it without calling back.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class MassMaterailCombinationBlock : DynamicControl
    {
        /// <summary>
        /// Receives the number of higher-class units to produce, not the number of lower-class
        /// units consumed.
        /// </summary>
        private readonly ParameterHandler<int> _callback;
        private readonly MaterialClassType _classType;
        private Data.MaterialData _materialData;

        protected readonly int MaterialId;
        private readonly Property<MaterialCombineContext> _privateFromProperty = new Property<MaterialCombineContext>();
        private readonly Property<MaterialCombineContext> _privateToProperty = new Property<MaterialCombineContext>();
        public readonly VariableContext<SliderContext> SliderEzVariableContext = new VariableContext<SliderContext>(null);
        private readonly Property<string> _privateMaterialNameProperty = new Property<string>();

        public MassMaterailCombinationBlock(int materialId, MaterialClassType classType, ParameterHandler<int> callback)
            : base("BuildingsPanel/Blacksmith/Combination/MassMaterailCombinationBlock")
        {
            MaterialId = materialId;
            // From shows the class directly below classType, so classType must have a class under
            // it for classType - 1 to name one.
            From = IoCSetup.Resolve<MaterialCombineContext>(materialId, classType - 1, this);
            To = IoCSetup.Resolve<MaterialCombineContext>(materialId, classType, this);
            MaterialName = Language.Materials.Name[MaterialId];
            // Integer division by 4 gives how many higher units the stock can make. For example,
            // 14 lower units give 3, and the remaining 2 are not offered.
            int count = CoreBase.Game.User.Materials[materialId].Classes[classType - 1] / 4;
            Slider = new SliderContext();
            // UpdateCount is passed to the slider and is also called on the next line, so From and
            // To show counts before any slider change.
            Slider.Init(count, count, 1, this, UpdateCount, "{0}");
            UpdateCount();
            // Assigned last; only CombineClick reads it, and that runs after construction.
            _callback = callback;
        }

        public Property<MaterialCombineContext> FromProperty
        {
            get { return _privateFromProperty; }
        }

        [Value]
        public MaterialCombineContext From
        {
            get { return FromProperty.GetValue(); }
            set { FromProperty.SetValue(value); }
        }

        public Property<MaterialCombineContext> ToProperty
        {
            get { return _privateToProperty; }
        }

        [Value]
        public MaterialCombineContext To
        {
            get { return ToProperty.GetValue(); }
            set { ToProperty.SetValue(value); }
        }

        [Value]
        public SliderContext Slider
        {
            get { return SliderEzVariableContext.Value; }
            set { SliderEzVariableContext.Value = value; }
        }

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

        /// <summary>
        /// Closes without calling the callback, so nothing is combined.
        /// </summary>
        [ValueCommand]
        public void CancelClick()
        {
            SoundManager.Instance.PlaySoundByName("window_close", false);
            PanelManager.Back();
        }

        /// <summary>
        /// Passes the slider's selected count (higher-class units) to the caller before closing.
        /// </summary>
        [ValueCommand]
        public void CombineClick()
        {
            _callback(Slider.SelectedCount);
            PanelManager.Back();
        }

        /// <summary>
        /// Lower-class cost is four times the selection: a selection of 3 shows From "12" and To
        /// "3".
        /// </summary>
        private void UpdateCount()
        {
            From.Count = Helper.FormatNumberWithSeparator(Slider.SelectedCount * 4);
            To.Count = Helper.FormatNumberWithSeparator(Slider.SelectedCount);
        }
    }
