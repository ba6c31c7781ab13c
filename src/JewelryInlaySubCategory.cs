/// <summary>
/// A row under one protection type that counts the user's monster and standard items of that type
/// and opens JewelryItemsPanel filtered to either category. The counts are filled by UpdateCount
/// when the controls are created, and public callers can run it again. The press start and press
/// end handlers turn the bound click-effect flags on and off.
/// </summary>
public class JewelryInlaySubCategory : DynamicControl    
    {
        /// <summary>
        /// Fixed at construction. It filters the counts and is passed as the panel's "type" value.
        /// </summary>
        private readonly Braredex.Vikings.Server.API.Dictionary.ProtectionType _categoryType;
        private readonly EZData.Property<string> _privateCountMonsterProperty = new EZData.Property<string>();

        public EZData.Property<string> CountMonsterProperty
        {
            get { return _privateCountMonsterProperty; }
        }

        public string CountMonster
        {
            get { return CountMonsterProperty.GetValue(); }
            set { CountMonsterProperty.SetValue(value); }
        }
        private readonly EZData.Property<string> _privateCountSimpleProperty = new EZData.Property<string>();

        public EZData.Property<string> CountSimpleProperty
        {
            get { return _privateCountSimpleProperty; }
        }

        public string CountSimple
        {
            get { return CountSimpleProperty.GetValue(); }
            set { CountSimpleProperty.SetValue(value); }
        }
        private readonly EZData.Property<bool> _privateStandartClickEffectEnableProperty = new EZData.Property<bool>();

        public EZData.Property<bool> StandartClickEffectEnableProperty
        {
            get { return _privateStandartClickEffectEnableProperty; }
        }

        public bool StandartClickEffectEnable
        {
            get { return StandartClickEffectEnableProperty.GetValue(); }
            set { StandartClickEffectEnableProperty.SetValue(value); }
        }
        private readonly EZData.Property<bool> _privateMonsterClickEffectEnableProperty = new EZData.Property<bool>();

        public EZData.Property<bool> MonsterClickEffectEnableProperty
        {
            get { return _privateMonsterClickEffectEnableProperty; }
        }

        public bool MonsterClickEffectEnable
        {
            get { return MonsterClickEffectEnableProperty.GetValue(); }
            set { MonsterClickEffectEnableProperty.SetValue(value); }
        }

        /// <summary>
        /// Counts two sources, the user's stored armor and the armor on the current city's hero,
        /// and looks up each item in the armor dictionary. Items of other protection types are
        /// skipped, and items whose category is neither Monster nor Standart are counted in neither
        /// total. For example, 2 monster helmets in storage and 1 on the hero give a monster count
        /// of 3 for the Helmet row.
        /// </summary>
        public void UpdateCount()
        {
            var standartCount = 0;
            var monsterCount = 0;

            // Stored armor is keyed, so the item id is read from each value; the hero's list below
            // holds the items directly.
            foreach (var a in CoreBase.Game.User.Armor)
            {
                var item = CoreBase.Game.Dictionary.Armors[a.Value.Id];
                if (item.ProtectionType != _categoryType)
                {
                    continue;
                }

                if (item.Category == Braredex.Vikings.Server.API.Dictionary.ArmorCategory.Monster)
                {
                    monsterCount++;
                }
                else if (item.Category == Braredex.Vikings.Server.API.Dictionary.ArmorCategory.Standart)
                {
                    standartCount++;
                }
            }

            foreach (var a in CoreBase.Game.User.CurrentCity.Hero.Armors.List)
            {
                var item = CoreBase.Game.Dictionary.Armors[a.Id];

                if (item.ProtectionType != _categoryType)
                {
                    continue;
                }

                if (item.Category == Braredex.Vikings.Server.API.Dictionary.ArmorCategory.Monster)
                {
                    monsterCount++;
                }
                else if (item.Category == Braredex.Vikings.Server.API.Dictionary.ArmorCategory.Standart)
                {
                    standartCount++;
                }
            }

            // Invariant culture keeps the numbers as plain digits in any locale.
            CountMonster = monsterCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
            CountSimple = standartCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        
        public JewelryInlaySubCategory(Braredex.Vikings.Server.API.Dictionary.ProtectionType categoryType)
            : base("BuildingsPanel/Jewelry/Inlay/JewelryItemsSubCategory")
        {
            // The vertical layout is set in the constructor so it is already in place when
            // CreateControls builds the children.
            _layoutType = LayoutType.Vertical;
            _categoryType = categoryType;
        }
        
        /// <summary>
        /// Plays the item sound and opens JewelryItemsPanel with this row's type and the Monster
        /// category; OpenStandartItems differs only in the category value.
        /// </summary>
        public void OpenMonsterItems()
        {
            SoundManager.Instance.PlaySoundByName("items");
            var data = new PanelData();
            data.Set("type", _categoryType);
            data.Set("category", Braredex.Vikings.Server.API.Dictionary.ArmorCategory.Monster);
            PanelManager.Instance.OpenPanel(typeof(JewelryItemsPanel), data, -1);
        }

        public void OpenStandartItems()
        {
            SoundManager.Instance.PlaySoundByName("items");
            var data = new PanelData();
            data.Set("type", _categoryType);
            data.Set("category", Braredex.Vikings.Server.API.Dictionary.ArmorCategory.Standart);
            PanelManager.Instance.OpenPanel(typeof(JewelryItemsPanel), data, -1);
        }

        /// <summary>
        /// The press start and end handlers form pairs that set the bound effect flag to true on
        /// press and back to false on release.
        /// </summary>
        public void StandartPressEnd()
        {
            StandartClickEffectEnable = false;
        }

        public void StandartPressStart()
        {
            StandartClickEffectEnable = true;
        }

        public void MonsterPressEnd()
        {
            MonsterClickEffectEnable = false;
        }

        public void MonsterPressStart()
        {
            MonsterClickEffectEnable = true;
        }

        /// <summary>
        /// Counts are filled once the base controls exist; nothing in this class recounts them on
        /// its own after that.
        /// </summary>
        protected override void CreateControls()
        {
            base.CreateControls();
            UpdateCount();
        }
    }
