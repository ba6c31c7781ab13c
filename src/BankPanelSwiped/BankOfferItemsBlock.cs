/*
 * Fills a scroll area with the presents bundled in a bank proposal, either one per row (List mode)
 * or in centred rows of six tiles (Tile mode). UpdateView is the entry point. It tears down the
 * previous scroll or empty-state block and hint targets, sets aside a CityBoostSkin present to
 * show as a special item, and builds the rest. The mode is read from the user in CreateControls
 * and then follows the user manager's BankViewModeChanged event, which rebuilds with the last
 * proposal. Clean removes that subscription and the scroll handler.
 */
using EZData;
using Braredex.Vikings.Server.API.Model;
using System.Collections.Generic;
using UnityEngine;
using PresentData = Data.PresentData;

namespace BankPanelSwiped
{
    public class BankOfferItemsBlock : DynamicControl
    {
        /// <summary>
        /// Size passed to the vertical spacer added after each full row of tiles.
        /// </summary>
        private const int DistanceBetweenBonuses = 8;
        /// <summary>
        /// Tiles per row in Tile mode; after every sixth tile a spacer row is added and a new row
        /// begins.
        /// </summary>
        private const int PresentsCountInLine = 6;

        private ProposalData _proposalData;
        private BankViewMode _viewMode;
        /// <summary>
        /// CityBoostSkin present of the current proposal, or null; shown as a special item and
        /// filtered out of the regular list.
        /// </summary>
        private PresentData _cityBoostSkinPresent;

        private Scroll _scroll;
        /// <summary>
        /// Bonus items in creation order. ItemClickHandler indexes this list with the hint's active
        /// target id, and cleanup unregisters ids 0 to Count-1.
        /// </summary>
        private List<BankBonusItem> _items;
        private NoBlock _noBlock;
        private BankHintControl _hint;
        private readonly EZData.Property<string> _privateViewSwitcherTextProperty = new EZData.Property<string>();
        private readonly EZData.Property<bool> _privateSwitcherEnabledProperty = new EZData.Property<bool>();

        public BankOfferItemsBlock() : base("BankPanelSwiped/BankOfferItemsBlock")
        {
        }

        public EZData.Property<string> ViewSwitcherTextProperty
        {
            get { return _privateViewSwitcherTextProperty; }
        }

        public string ViewSwitcherText
        {
            get { return ViewSwitcherTextProperty.GetValue(); }
            set { ViewSwitcherTextProperty.SetValue(value); }
        }

        public EZData.Property<bool> SwitcherEnabledProperty
        {
            get { return _privateSwitcherEnabledProperty; }
        }

        public bool SwitcherEnabled
        {
            get { return SwitcherEnabledProperty.GetValue(); }
            set { SwitcherEnabledProperty.SetValue(value); }
        }

        /// <summary>
        /// Only sends the toggled mode to the server; _viewMode changes and the view rebuilds in
        /// BankViewModeChangedHandler when the user manager raises BankViewModeChanged.
        /// </summary>
        public void ViewSwitcherTextClick()
        {
            var vm = _viewMode == BankViewMode.List ? BankViewMode.Tile : BankViewMode.List;
            CoreBase.Server.User.SetBankViewMode(vm);
        }

        public override Transform ContentTransform
        {
            // Content goes under the prefab's child object named "childs".
            get { return Instance.transform.Find("childs"); }
        }

        /// <summary>
        /// Unregisters the hint ids of all items, then drops the hint and scroll references and the
        /// view-mode subscription. Without that last step the user manager would keep calling
        /// UpdateView on a cleaned control.
        /// </summary>
        public override void Clean()
        {
            base.Clean();

            for (var i = 0; i < _items.Count; i++)
            {
                _hint.UnregisterTarget(i);
            }

            _hint = null;

            if (_scroll != null)
            {
                _scroll.ItemVisibleChanged -= ItemVisibleChangedHandler;
                _scroll = null;
            }

            CoreBase.Game.UserManager.BankViewModeChanged -= BankViewModeChangedHandler;
        }

        /// <summary>
        /// Rebuilds all content for a proposal. The old scroll and empty block are cleaned before
        /// new ones are added, and hint ids are unregistered before _items is replaced. The special
        /// present must be found before GetVisiblePresents, which filters on it.
        /// </summary>
        public void UpdateView(ProposalData proposalData)
        {
            _proposalData = proposalData;

            if (_scroll != null)
            {
                _scroll.ItemVisibleChanged -= ItemVisibleChangedHandler;
                _scroll.Clean();
                _scroll = null;
            }

            if (_noBlock != null)
            {
                _noBlock.Clean();
                _noBlock = null;
            }

            for (var i = 0; i < _items.Count; i++)
            {
                _hint.UnregisterTarget(i);
            }

            _items = new List<BankBonusItem>();
            _cityBoostSkinPresent = GetCityBoostSkinPresent();

            // The label is one of two fixed strings, chosen by the current view mode.
            ViewSwitcherText = _viewMode == BankViewMode.List ? "@Показать предметы плиткой@" : "@Показать предметы списком@";

            var presentsList = GetVisiblePresents();

            // An empty list after filtering takes the else branch even when a CityBoostSkin
            // present exists, so that special item is not shown then; the switcher is disabled and
            // a gold-only message fills the block.
            if (presentsList.Count > 0)
            {
                AddItems(presentsList);
            }
            else
            {
                SwitcherEnabled = false;
                _noBlock = new NoBlock(Language.Bank_Dialog.ThisOfferOnlyConsistsOfGold) {IsFlexibleHeight = true};
                AddChild(_noBlock);
            }

            Update();
        }

        /// <summary>
        /// _items starts empty so Clean and UpdateView can loop over it before any content exists.
        /// The view mode is read once here, then kept current by the event subscription.
        /// </summary>
        protected override void CreateControls()
        {
            base.CreateControls();
            IsFlexibleHeight = IsFlexibleWidth = true;
            _hint = Data.Get<BankHintControl>("hint");
            _items = new List<BankBonusItem>();
            _viewMode = CoreBase.Game.User.BankViewMode;

            CoreBase.Game.UserManager.BankViewModeChanged += BankViewModeChangedHandler;
        }

        /// <summary>
        /// Turns the switcher on and builds a new scroll whose items are deactivated while
        /// off-screen through ItemVisibleChangedHandler.
        /// </summary>
        private void AddItems(List<PresentData> presentsList)
        {
            SwitcherEnabled = true;
            _scroll = AddChild<Scroll>();
            _scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
            _scroll.DisableInvisibleItems = true;
            _scroll.AddChild(new VBorderSpacingControl(4));

            var prefabName = _viewMode == BankViewMode.List ? "BankPanelSwiped/BankBonusItemList" : "BankPanelSwiped/BankBonusItemTile";

            // List mode: an optional special item first, then one BankBonusItem per present
            // straight in the scroll, with no hint targets registered.
            if (_viewMode == BankViewMode.List)
            {
                if (_cityBoostSkinPresent != null)
                {
                    _scroll.AddChild(new BankSpecialItemControl(_cityBoostSkinPresent, GetSpecialItemPrefab()));
                }

                for (var i = 0; i < presentsList.Count; i++)
                {
                    _items.Add(_scroll.AddChild(new BankBonusItem(presentsList[i], prefabName)));
                }
            }
            else
            {
                if (_cityBoostSkinPresent != null)
                {
                    _scroll.AddChild(new BankSpecialItemControl(_cityBoostSkinPresent, GetSpecialItemPrefab()));
                    _scroll.AddChild(new VBorderSpacingControl(6));
                }

                // Tile mode: n counts the tiles placed. After every sixth tile, a row holding only
                // a spacer is added and, if presents remain, a fresh row; other tiles get a
                // 14-unit horizontal spacer after them. With 7 presents: tiles 1-6 in row one, a
                // spacer row, then tile 7 and its spacer in row three.
                var n = 0;
                var layout = _scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"));

                for (var i = 0; i < presentsList.Count; i++)
                {
                    var presentData = presentsList[i];
                    var item = layout.AddChild(new BankBonusItem(presentData, prefabName));
                    _items.Add(item);

                    // Clicking this tile runs ItemClickHandler, which finds the item by the hint's
                    // active target id in _items.
                    _hint.RegisterTarget(item.Instance, item.Instance, _scroll, ItemClickHandler, null, 5f);

                    n++;

                    if (n%PresentsCountInLine == 0)
                    {
                        layout = _scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"));
                        layout.AddChild(new VBorderSpacingControl(DistanceBetweenBonuses));

                        if (n < presentsList.Count)
                        {
                            layout = _scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"));
                        }
                    }
                    else
                    {
                        layout.AddChild(new SpacingControl(14, 0));
                    }
                }
            }
        }

        /// <summary>
        /// Works on a copy so the proposal's own list is untouched, and walks backward so RemoveAt
        /// skips no entries. Every present with the special item's ItemId is dropped, not only the
        /// first.
        /// </summary>
        private List<PresentData> GetVisiblePresents()
        {
            var arr = new List<PresentData>(_proposalData.Presents.List);

            for (var i = arr.Count - 1; i >= 0; i--)
            {
                var data = arr[i];

                if (_cityBoostSkinPresent != null && _cityBoostSkinPresent.ItemId == data.ItemId)
                {
                    arr.RemoveAt(i);
                }
            }

            return arr;
        }

        /// <summary>
        /// Returns the first present whose dictionary item type is CityBoostSkin. Presents missing
        /// from the item dictionary are skipped, and WiseJarl proposals always get null.
        /// </summary>
        private PresentData GetCityBoostSkinPresent()
        {
            if (_proposalData.Type != Braredex.Vikings.Server.API.Dictionary.ProposalType.WiseJarl)
            {
                var arr = _proposalData.Presents.List;

                for (var i = 0; i < arr.Count; i++)
                {
                    var present = arr[i];
                    DictionaryInfo.Item item;

                    if (CoreBase.Game.Dictionary.Items.TryGetValue(present.ItemId, out item) && item.Type == Braredex.Vikings.Server.API.Dictionary.ItemType.CityBoostSkin)
                    {
                        return present;
                    }
                }
            }

            return null;
        }

        private string GetSpecialItemPrefab()
        {
            return _viewMode == BankViewMode.List ? "BankPanelSwiped/BankSpecialItemListControl" : "BankPanelSwiped/BankSpecialItemTileControl";
        }

        /// <summary>
        /// Only BankBonusItem controls are shown or hidden; any other control the scroll reports is
        /// ignored.
        /// </summary>
        private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
        {
            var bonusItem = control as BankBonusItem;

            if (bonusItem == null)
            {
                return;
            }

            bonusItem.Instance.gameObject.SetActive(isVisible);
        }

        private void BankViewModeChangedHandler(BankViewMode vm)
        {
            _viewMode = vm;

            UpdateView(_proposalData);
        }

        /// <summary>
        /// Hint text is the present's description followed by its quantity in the FEDF03 colour
        /// tag; a Value of 3 appends " x3".
        /// </summary>
        private void ItemClickHandler()
        {
            var panelData = new PanelData();
            var data = _items[_hint.ActiveTarget.Id].PresentData;
            panelData.Set("text", DataHelper.GetPresentDescription(data) + "[-][FEDF03] x" + data.Value + "[-]");
            _hint.SetData(panelData);
        }
    }
}
