/*
 * Builds the jewelry inlay tab: a top border, an optional caption and a scroll that lists five
 * armor categories resolved through IoCSetup. Clicking a category toggles its subcategories, and
 * at most one category is open at a time. Back and Clean tear down a craft items block, if one is
 * set, and the category list, then rebuild or discard it. Progress state for the tab is exposed
 * through IsProgressActive and two events.
 */
using System.Collections.Generic;

public class JewelryInlayContent : BuildingContentControl, ITabProgressContent
    {
        #region Cтвойства

        /// <summary>
        /// When true, adds the items caption and an 18-unit top border; when false, the caption is
        /// left out and the border is 10 units.
        /// </summary>
        protected bool _withInfo;
        private Scroll _scroll;
        private CraftItemsBlock _activeCraftItemsBlock;
        private JewelryInlayCategory _activeCategory;
        private List<JewelryInlayCategory> _categories;

        public JewelryInlayContent(bool withInfo = true, string prefab = "EmptyControlWithBackground")
            : base(prefab)
        {
            _withInfo = withInfo;
            // Runs inside the constructor, before any handler can subscribe, so ProgressStarted is
            // still null here and only IsProgressActive changes.
            if (CoreBase.Game.User.CraftQueue.Count != 0)
            {
                StartProgress();
            }
        }

        public event EmptyHandler ProgressStarted;
        public event EmptyHandler ProgressFinished;
        public bool IsProgressActive { get; private set; }

        #endregion

        #region Управление

        /// <summary>
        /// Clears the category list first, then the craft items block; each step checks for null,
        /// so Clean is harmless when either one is missing.
        /// </summary>
        public override void Clean()
        {
            RemoveCategories();
            RemoveCategory();
            base.Clean();
        }

        protected void StartProgress()
        {
            IsProgressActive = true;
            if (ProgressStarted != null)
            {
                ProgressStarted();
            }
        }

        protected void StopProgress()
        {
            IsProgressActive = false;
            if (ProgressFinished != null)
            {
                ProgressFinished();
            }
        }

        /// <summary>
        /// Returns false while no craft items block is shown, leaving the back action to the
        /// caller. Otherwise it swaps the block for a freshly built category list and reports the
        /// action as handled.
        /// </summary>
        public override bool Back()
        {
            if (_activeCraftItemsBlock == null)
            {
                return false;
            }

            RemoveCategory();
            AddCategories();
            return true;
        }
        #endregion
        
        #region Добавление/Удаление элементов
        
        protected override void CreateControls()
        {
            base.CreateControls();
            // Order matters: the top border, then the caption, then the category scroll, since
            // children stack in the order they are added.
            AddTopBorder();
            if (_withInfo)
            {
                AddChild<DynamicControl>(new DynamicControl("BuildingsPanel/Jewelry/Inlay/ItemsCaption"));
            }

            AddCategories();
        }

        protected virtual void AddTopBorder()
        {
            if (_withInfo)
            {
                AddChild<VBorderSpacingControl>(new VBorderSpacingControl(18));
            }
            else
            {
                AddChild<VBorderSpacingControl>(new VBorderSpacingControl(10));
            }
        }

        protected virtual void AddCategoriesBorder()
        {
            AddChild<VBorderSpacingControl>(new VBorderSpacingControl(10));
        }
        
        protected virtual void AddBottomBorder()
        {
            AddChild<VBorderSpacingControl>(new VBorderSpacingControl(12));
        }

        /// <summary>
        /// Adds the category to the tracking list, then to the scroll with a 2-unit gap below it,
        /// and subscribes to its click event so CategoryOnChangeCategoryEvent can toggle it.
        /// </summary>
        private void AddCategory(JewelryInlayCategory category)
        {
            _categories.Add(category);
            _scroll.AddChild<JewelryInlayCategory>(category);
            _scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(2));

            category.ChangeCategoryEvent += CategoryOnChangeCategoryEvent;
        }

        /// <summary>
        /// Each category is unsubscribed and cleaned before the fields are nulled. CleanChilds then
        /// drops every direct child of this control, borders included, so AddCategories can rebuild
        /// from empty.
        /// </summary>
        private void RemoveCategories()
        {
            if (_categories == null)
            {
                return;
            }

            for (int a = 0; a < _categories.Count; a++)
            {
                _scroll.RemoveChild(_categories[a]);
                _categories[a].ChangeCategoryEvent -= CategoryOnChangeCategoryEvent;
                _categories[a].Clean();
            }

            _scroll.CleanChilds();
            _categories = null;
            _scroll = null;
            CleanChilds();
            Update();
        }

        /// <summary>
        /// Creates a new scroll and list on every call. The order of the AddCategory calls below
        /// sets the display order: helmets, armors, weapons, boots, gloves.
        /// </summary>
        private void AddCategories()
        {
            AddCategoriesBorder();
            _scroll = new Scroll();
            _categories = new List<JewelryInlayCategory>();
            AddChild<Scroll>(_scroll);

            AddCategory(IoCSetup.Resolve<JewelryInlayCategory>(Braredex.Vikings.Server.API.Dictionary.ProtectionType.Helmet, Language.Forge_Dialog.SubTab_Helmets));
            AddCategory(IoCSetup.Resolve<JewelryInlayCategory>(Braredex.Vikings.Server.API.Dictionary.ProtectionType.Chains, Language.Forge_Dialog.SubTab_Armors));
            AddCategory(IoCSetup.Resolve<JewelryInlayCategory>(Braredex.Vikings.Server.API.Dictionary.ProtectionType.Weapon, Language.Forge_Dialog.SubTab_Weapon));
            AddCategory(IoCSetup.Resolve<JewelryInlayCategory>(Braredex.Vikings.Server.API.Dictionary.ProtectionType.Boots, Language.Forge_Dialog.SubTab_Boots));
            AddCategory(IoCSetup.Resolve<JewelryInlayCategory>(Braredex.Vikings.Server.API.Dictionary.ProtectionType.Gloves, Language.Forge_Dialog.SubTab_Gloves));
            
            AddBottomBorder();
            Update();
        }

        /// <summary>
        /// CleanChilds also removes every other direct child of this control, not only the block.
        /// </summary>
        private void RemoveCategory()
        {
            if (_activeCraftItemsBlock == null)
            {
                return;
            }

            RemoveChild(_activeCraftItemsBlock);
            _activeCraftItemsBlock.Clean();
            CleanChilds();
            _activeCraftItemsBlock = null;
            Update();
        }
        #endregion

        #region Обработка событий

        /// <summary>
        /// Toggles categories. If A is open and A is clicked, A closes and nothing stays active. If
        /// A is open and B is clicked, A closes and B opens. With nothing open, the clicked
        /// category simply opens.
        /// </summary>
        private void CategoryOnChangeCategoryEvent(JewelryInlayCategory category)
        {
            if (_activeCategory != null)
            {
                _activeCategory.RemoveSubCategories();
                if (_activeCategory == category)
                {
                    _activeCategory = null;
                    Update();
                    return;
                }
            }

            category.OpenSubCategories();
            _activeCategory = category;

            Update();
        }

        #endregion
    }
