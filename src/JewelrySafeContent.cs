/*
 * Shows the user's jewels as tiles in a scrolling grid, ordered by material class from Legendary
 * down to Simple and, within each class, from highest count to lowest. The grid is rebuilt by
 * removing and then recreating it whenever the control becomes visible, or when the craft
 * manager's JewelChanged event fires while it is visible. Rows that scroll out of view drop their
 * tiles, which are created again when the row comes back. With no jewels, a warning control takes
 * the scroll's place. Clicking a tile opens JewelryInformationDialog in Combination state.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class JewelrySafeContent : VerticalDynamicContent
    {
        /// <summary>
        /// Signature of the tile click event; type is the jewel key, which TileClickHandler uses to
        /// look up the jewel.
        /// </summary>
        public delegate void OnClick(int type, MaterialClassType classType, int count);

        #region Свойства

        private Scroll _scroll;
        private DynamicControl _warning;
        private SpacingControl _topControl;
        private SpacingControl _bottomControl;
        /// <summary>
        /// Sits between the top and bottom borders and holds either the warning or the scroll, so a
        /// rebuild only touches this container.
        /// </summary>
        private SpacingControl _container;

        /// <summary>
        /// Number of tiles in _currentLine. It is reset to 0 on each rebuild and carries over from
        /// one class group to the next.
        /// </summary>
        private int _tilesInLine;
        private HorizontalLayout _currentLine;

        public JewelrySafeContent()
            : base("EmptyControlWithBackground", 768)
        {
            _layoutType = LayoutType.Vertical;
        }
        #endregion

        #region Управление

        public void ResetJewels()
        {
            RemoveJewels();
            CreateJewels();
        }
        #endregion

        #region Перегрузка методов

        protected override void CreateControls()
        {
            base.CreateControls();

            // Subscribed here and unsubscribed in Clean; the two calls must stay paired.
            CoreBase.Game.CraftManager.JewelChanged += UpdateJewels;

            AddTopBorder();
            _container = new SpacingControl(0, 0);
            AddChild<SpacingControl>(_container);
            AddBottomBorder();
        }

        public override void Clean()
        {
            base.Clean();
            CoreBase.Game.CraftManager.JewelChanged -= UpdateJewels;

            if (_scroll != null)
            {
                _scroll.ItemVisibleChanged -= ScrollOnItemVisibleChanged;
            }
        }

        #endregion

        #region Добавление/Удаление элементов

        protected virtual void AddTopBorder()
        {
            _topControl = new VBorderSpacingControl(25);
            AddChild<SpacingControl>(_topControl);
        }

        protected virtual void AddBottomBorder()
        {
            _bottomControl = new VBorderSpacingControl(15);
            AddChild<SpacingControl>(_bottomControl);
        }

        /// <summary>
        /// Adds a 15-wide, 225-tall gap before every tile in a row.
        /// </summary>
        protected virtual void AddHorizontalSpacing(HorizontalLayout layout)
        {
            layout.AddChild<SpacingControl>(new SpacingControl(15, 225));
        }

        protected virtual void CreateFirstSpacing(DynamicControl layout)
        {
            layout.AddChild<SpacingControl>(new SpacingControl(40, 10));
        }
        
        /// <summary>
        /// Tiles per row, 4 by default; AddJewels starts a new row when this number is reached.
        /// </summary>
        protected virtual int GetTilesInLineCount()
        {
            return 4;
        }
        
        /// <summary>
        /// Changes that arrive while the control is hidden are ignored, because VisibleChanged
        /// rebuilds the grid when it is shown again.
        /// </summary>
        private void UpdateJewels()
        {
            if (!Visible)
            {
                return;
            }

            ResetJewels();
        }

        protected override void VisibleChanged()
        {
            base.VisibleChanged();
            if (Visible)
            {
                ResetJewels();
            }
        }

        /// <summary>
        /// Groups the jewels into one model per jewel type and class, keyed by class. Each group is
        /// then sorted by descending count, so counts 3 and 7 give 7 first.
        /// </summary>
        private void CreateJewels()
        {
            var tempDictionary = new Dictionary<MaterialClassType, List<JewelryElementModel>>();
            
            _tilesInLine = 0;
            foreach (var jData in CoreBase.Game.User.Jewels)
            {
                foreach (var classC in jData.Value.Classes)
                {
                    if (!tempDictionary.ContainsKey(classC.Key))
                    {
                        tempDictionary.Add(classC.Key, new List<JewelryElementModel>());
                    }

                    tempDictionary[classC.Key].Add(new JewelryElementModel(jData.Key, classC.Key, classC.Value));
                }
            }

            foreach (var tempList in tempDictionary)
            {
                tempList.Value.Sort((it1, it2) => it2.Count - it1.Count);
            }

            // Chooses the warning by the number of jewel entries rather than by the number of
            // grouped models.
            if (CoreBase.Game.User.Jewels.Count == 0)
            {
                if (_warning == null)
                {
                    _warning = new JewelrySafeWarning();
                }

                _container.AddChild(_warning);
            }
            else
            {
                // With DisableInvisibleItems set, the scroll reports rows entering and leaving
                // view, and ScrollOnItemVisibleChanged creates or removes their tiles.
                _scroll = new Scroll { DisableInvisibleItems = true };
                _scroll.ItemVisibleChanged += ScrollOnItemVisibleChanged;
                _container.AddChild<Scroll>(_scroll);

                // The first row exists before any tile is added, because AddJewels always writes
                // into _currentLine.
                _currentLine = CreateLine();
                _scroll.AddChild<HorizontalLayout>(_currentLine);

                // Сначала легендарные
                if (tempDictionary.ContainsKey(MaterialClassType.Legendary))
                {
                    AddJewels(tempDictionary[MaterialClassType.Legendary]);
                }
                // Потом эпические
                if (tempDictionary.ContainsKey(MaterialClassType.Epic))
                {
                    AddJewels(tempDictionary[MaterialClassType.Epic]);
                }
                // Потом магические
                if (tempDictionary.ContainsKey(MaterialClassType.Magic))
                {
                    AddJewels(tempDictionary[MaterialClassType.Magic]);
                }
                // Потом необычные
                if (tempDictionary.ContainsKey(MaterialClassType.Unusual))
                {
                    AddJewels(tempDictionary[MaterialClassType.Unusual]);
                }
                // Потом обычные
                if (tempDictionary.ContainsKey(MaterialClassType.Usual))
                {
                    AddJewels(tempDictionary[MaterialClassType.Usual]);
                }
                // Потом простые
                if (tempDictionary.ContainsKey(MaterialClassType.Simple))
                {
                    AddJewels(tempDictionary[MaterialClassType.Simple]);
                }

                // When the tile count is an exact multiple of the row size, AddJewels has already
                // opened an empty row. With 8 tiles and 4 per row, the row started after the
                // eighth tile is cleaned here.
                if (_currentLine.ChildCount == 0)
                {
                    _currentLine.Clean();
                    _currentLine = null;
                }

                _scroll.Update();
                // The container takes this control's preferred height, so the scroll fills the
                // area between the borders.
                _container.PreferableSize.Y = PreferableSize.Y;

            }

            _container.Update();
        }

        /// <summary>
        /// Each model becomes a tile with its click handler, placed after a spacer in the current
        /// row. Because the counter carries across calls, classes flow into the same row: 3
        /// legendary and 2 epic tiles give a first row of 3 legendary and 1 epic, and a second row
        /// with 1 epic.
        /// </summary>
        private void AddJewels(IEnumerable<JewelryElementModel> list)
        {
            foreach (var jClass in list)
            {
                var element = new JewelryElementContent(jClass.Class, jClass.Type, Language.Jewellery_Dialog.StoneName[jClass.Type], jClass.Count);
                element.OnClickEvent += TileClickHandler;
                AddHorizontalSpacing(_currentLine);
                _currentLine.AddChild<JewelryElementContent>(element);
                _tilesInLine++;
                if (_tilesInLine >= GetTilesInLineCount())
                {
                    _currentLine = CreateLine();
                    _scroll.AddChild<HorizontalLayout>(_currentLine);
                    _tilesInLine = 0;
                }
            }
        }

        /// <summary>
        /// Only whole rows are handled. Each tile in a row that becomes visible is created, and
        /// each tile in a row that leaves view is removed.
        /// </summary>
        private void ScrollOnItemVisibleChanged(DynamicControl target, bool isVisible)
        {
            if (!(target is HorizontalLayout))
            {
                return;
            }

            var list = target.GetChilds<JewelryElementContent>();
            for (var a = 0; a < list.Count; a++)
            {
                if (isVisible)
                {
                    list[a].Create();
                }
                else
                {
                    list[a].Remove();
                }
            }
        }
        /// <summary>
        /// Looks up the jewel by type in the jewel dictionary and opens the information dialog with
        /// the class and count of the clicked tile.
        /// </summary>
        private void TileClickHandler(int type, MaterialClassType classtype, int count)
        {
            var data = new PanelData();
            
            data.Set("state", JewelryInformationDialog.JewelryInformationState.Combination);
            data.Set("class", classtype);
            data.Set("count", count);
            data.Set("jewel", CoreBase.Game.Dictionary.Jewels[type]);

            PanelManager.Instance.OpenPanel(typeof(JewelryInformationDialog), data);
        }

        /// <summary>
        /// Detaches and cleans the warning and the scroll, if they exist, then clears whatever is
        /// left in the container, so CreateJewels starts from an empty container.
        /// </summary>
        private void RemoveJewels()
        {
            if (_warning != null)
            {
                _container.RemoveChild(_warning);
                _warning.Clean();
                _warning = null;
            }
            if (_scroll != null)
            {
                _container.RemoveChild(_scroll);
                _scroll.CleanChilds();
                _scroll.Clean();
                _scroll = null;
            }

            _container.CleanChilds();
        }

        /// <summary>
        /// Every row starts with a 40 by 10 spacer added by CreateFirstSpacing; subclasses can
        /// change the row or the spacer by overriding these methods.
        /// </summary>
        protected virtual HorizontalLayout CreateLine()
        {
            var line = new HorizontalLayout(HorizontalAnchor.Left, "LayoutControl");
            CreateFirstSpacing(line);

            return line;
        }
        #endregion
    }
