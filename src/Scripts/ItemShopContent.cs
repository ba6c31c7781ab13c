/*
 * Fills a scrolling list with either store items or the user's owned items for one ItemGroup,
 * reusing item controls across rebuilds. RebuildItems saves the scroll position under a key made
 * from the current mode and group, then hides and clears every child. It refills through FillItems
 * and restores the position saved under the new key. Shop mode also starts a coroutine that pads
 * the list with hidden ShopItem controls, one per frame, until there are more than 60. Inventory
 * mode shows a "no items" message when nothing passes its filters. Use clicks are routed by item
 * type to dialogs or server use calls, and competition-bonus marks get hints whose text comes from
 * the item at the hint's target id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

namespace Scripts
{
    public class ItemShopContent : VerticalDynamicContent
    {
        /// <summary>
        /// Holds the message spacing and message block first, then the item controls, which are
        /// reused by position.
        /// </summary>
        protected ListBox _list;
        /// <summary>
        /// Accumulates the preferred heights of the top and bottom borders.
        /// </summary>
        protected int _excludeHeight;

        protected SpacingControl _messageSpacing;
        protected MessageBlock _message;

        /// <summary>
        /// Non-null while the padding coroutine is running; FillShopItems checks it so only one
        /// runs, and RebuildItems and Clean stop it.
        /// </summary>
        protected IEnumerator _fillShopCoroutine;
        /// <summary>
        /// Together with _group this picks the fill method and forms the key under which scroll
        /// positions are saved.
        /// </summary>
        protected bool _isInventory;

        protected ItemGroup _group;

        protected HintControl _hint;

        public EmptyHandler CloseItemShop;

        /// <summary>
        /// Snapshots of the list's children of each type. The hint click handlers index them with
        /// the hint's target id, which is the item's position in the sorted list.
        /// </summary>
        protected List<ShopItem> _shopItems;
        protected List<InventoryItem> _inventoryItems;

        /// <summary>
        /// Marks item controls that have already run Update since the last clear, so becoming
        /// visible triggers Update only once. RebuildItems and any panel closing clear it.
        /// </summary>
        private readonly Dictionary<BaseItem, bool> _updatedControls = new Dictionary<BaseItem, bool>();

        /// <summary>
        /// Resolved once and handed to every item control this content creates.
        /// </summary>
        private IItemActionValidator _actionValidator;

        public ItemShopContent() : base("EmptyControlWithBackground")
        {
            _layoutType = LayoutType.Vertical;
            _actionValidator = IoCSetup.Resolve<IItemActionValidator>();
        }

        /// <summary>
        /// The order matters. The position is saved under the old mode and group before the fields
        /// change. Any running padding coroutine is stopped, and fresh hint targets are registered
        /// by the fill. The list is scrolled to the top before filling, then the position saved for
        /// the new mode and group is restored. For shop mode the key is "False" followed by the
        /// group name. The refill runs between LockUpdate(true) and LockUpdate(false).
        /// </summary>
        public void RebuildItems(bool isInventory, ItemGroup group, bool forceRebuild = false)
        {            
            _list.SavePosition(_isInventory.ToString() + _group.ToString());
            _isInventory = isInventory;
            _group = group;

            if (_fillShopCoroutine != null)
            {
                PanelManager.Instance.StopCoroutine(_fillShopCoroutine);
            }

            _fillShopCoroutine = null;

            LockUpdate(true);

            if (_hint != null)
            {
                _hint.Clean();
                _hint = null;
            }
            // A new hint control replaces the old one on each rebuild, so targets registered for
            // earlier items are dropped with it.
            _hint = new HintControl(_list.Instance, 50);
            // Cleared so every item shown after the rebuild runs Update again when it becomes
            // visible.
            _updatedControls.Clear();

            // Every child, the message controls included, is hidden and item controls lose their
            // data; the fill methods then show only what they use.
            HideAll();
            _list.ScrollToPosition(0);
            FillItems();

            LockUpdate(false);
            _list.RestorePosition(_isInventory.ToString() + _group.ToString());
        }

        /// <summary>
        /// Virtual so a subclass can change how the mode maps to a fill method.
        /// </summary>
        protected virtual void FillItems()
        {
            if (_isInventory)
            {
                FillMyItems(_group);
            }
            else
            {
                FillShopItems(_group);
            }
        }

        /// <summary>
        /// Undoes what CreateControls and the fills set up: stops the padding coroutine, drops both
        /// event subscriptions, and returns item controls to the pool before the base cleanup.
        /// </summary>
        public override void Clean()
        {
            if (_fillShopCoroutine != null)
            {
                PanelManager.Instance.StopCoroutine(_fillShopCoroutine);
            }
            _fillShopCoroutine = null;

            CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
            SaveItemsToPool();

            if (_hint != null)
            {
                _hint.Clean();
                _hint = null;
            }

            PanelManager.Instance.PanelClosed -= PanelClosedHandler;
            base.Clean();
        }

        /// <summary>
        /// BaseItem children go back to the pool, where AddShopItem, FillMyItems and the padding
        /// coroutine look for controls first, and are then removed from the list.
        /// </summary>
        private void SaveItemsToPool()
        {
            _list.AddChildsToPool<BaseItem>();
            _list.CleanChilds();
        }

        /// <summary>
        /// The added border's preferred height is counted into _excludeHeight here; for the bottom
        /// border the caller does the counting.
        /// </summary>
        protected virtual void AddTopBorder()
        {
            AddChild(new VBorderSpacingControl(11));
            _excludeHeight += GetChild(ChildCount - 1).PreferableSize.Y;
        }

        protected virtual void AddBottomBorder()
        {
            AddChild(new VBottomBorderSpacingControl(12));            
        }

        /// <summary>
        /// Children are added in order: top border, list, bottom border. The spacing and message
        /// block are the list's first children, so item controls always follow them. Invisible list
        /// items are disabled, and ItemVisibleChangedHandler switches their inner content on and
        /// off.
        /// </summary>
        protected override void CreateControls()
        {
            base.CreateControls();			            
		
		    AddTopBorder();               
           
            _list = AddChild<ListBox>();
            _list.ItemVisibleChanged += ItemVisibleChangedHandler;
            _list.DisableInvisibleItems = true;
            
            // The spacing and message stay in the list for good, hidden by default; the fill
            // methods and ItemsChangedHandler toggle them together.
            _messageSpacing = new SpacingControl(1, 1);
            _list.AddChild(_messageSpacing);   
            _messageSpacing.Visible = false;
            
            _message = new MessageBlock(Language.Items_Store_Dialog.YouDontHaveItemsOfThisCategory);
            _message.IsFlexibleHeight = true;
            _list.AddChild(_message);        
            _message.Visible = false;    
      
            AddBottomBorder();            
            _excludeHeight += GetChild(ChildCount - 1).PreferableSize.Y;
            
            _list.DecelerationAmount= 0.7f;
            _list.ListDirection= UIListBox.ListDirection.TopToBottom;
            _list.Anchor= HorizontalAnchor.Center;

            // Both subscriptions are removed again in Clean.
            CoreBase.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
            PanelManager.Instance.PanelClosed += PanelClosedHandler;

        }

        /// <summary>
        /// Closing any panel forgets which items were updated, so each visible item runs Update
        /// again the next time it is shown.
        /// </summary>
        private void PanelClosedHandler(DynamicControl dynamicControl)
        {
            _updatedControls.Clear();
        }

        /// <summary>
        /// Reacts to item changes only in inventory mode with a group chosen. It recounts owned
        /// items of that group, by group alone, and only toggles the empty message; the list itself
        /// is not rebuilt. A layout refresh is requested only when the message becomes visible.
        /// </summary>
        protected virtual void ItemsChangedHandler(UpdateTypes type, List<int> list)
        {
            if (!_isInventory)
            {
                return;
            }
            if (_group == ItemGroup.None)
            {
                return;
            }

            var itemsCount = 0;
            foreach (KeyValuePair<int, Data.ItemData> item in CoreBase.Game.User.Items)
            {
                // Owned items missing from the dictionary are skipped, as in FillMyItems.
                if (!CoreBase.Game.Dictionary.Items.ContainsKey(item.Key))
                {
                    continue;
                }
                var dictItem = CoreBase.Game.Dictionary.Items[item.Key];

                if (dictItem.ItemGroup != _group)
                {
                    continue;
                }

                itemsCount++;
            }

            _messageSpacing.Visible = itemsCount == 0;
            _message.Visible = itemsCount == 0;
            if (_message.Visible)
            {
                RectChanged();
            }
        }

        /// <summary>
        /// Builds the shop view. Dictionary items are kept when they match the group, match the
        /// "itemType" filter from the panel data (None lets every type through), and are not
        /// Preview items. They are sorted by ascending SortId, so ids 5, 2, 9 show as 2, 5, 9. Each
        /// item then goes into a reused or new ShopItem control. A None group leaves the list
        /// untouched.
        /// </summary>
        protected void FillShopItems(ItemGroup group)
        {   
            if (group == ItemGroup.None)
            {
                return;
            }
            _messageSpacing.Visible = false;
            _message.Visible = false;
            _list.AllowScroll = true;

            int index = 0; // dynamic child index
            // Existing ShopItem children, padded ones included, are taken first by position before
            // new controls are created.
            _shopItems = _list.GetChilds<ShopItem>();
            var itemType = Data.Get<ItemType>("itemType");

            int count = 0;
            var items = new List<DictionaryInfo.Item>();
            foreach (KeyValuePair<int, DictionaryInfo.Item> keyValuePair in CoreBase.Game.Dictionary.Items)
            {
                var def = keyValuePair.Value;
                if (def.ItemGroup != group)
                {
                    continue;
                }
                if (itemType != ItemType.None)
                {
                    if (keyValuePair.Value.Type != itemType)
                    {
                        continue;
                    }
                }
                if (def.AccessType == ItemAccessTypes.Preview) 
                {
                    continue;
                }
                items.Add(def);
            }
            items.Sort((DictionaryInfo.Item def1, DictionaryInfo.Item def2) => def1.SortId - def2.SortId);
            count = items.Count;
            for (var i = 0; i < items.Count; i++)
            {
                var def = items[i];
                AddShopItem(def, i, ref index);
            }
            // Taken again so the snapshot includes the newly added controls that ShopHintClick
            // indexes.
            _shopItems = _list.GetChilds<ShopItem>();

            // A padding coroutine is started only if none is already running.
            if (_fillShopCoroutine != null)
            {
                return;
            }

            _fillShopCoroutine = FillShopCoroutine();
            PanelManager.Instance.StartCoroutine(_fillShopCoroutine);
        }

        /// <summary>
        /// A control already in the list is only shown again and index moves on. New controls come
        /// from the pool or the container, get the validator and the use-click handler, and are
        /// appended without advancing index. A control with a competition bonus registers its bonus
        /// mark as a hint target with id i, its sorted position.
        /// </summary>
        protected void AddShopItem(DictionaryInfo.Item def, int i, ref int index)
        {
            ShopItem itemButton;
            GameObject background;
            GameObject mark;
            if (index < _shopItems.Count)
            {
                itemButton = _shopItems[index++];
                itemButton.Visible = true;
            }
            else
            {
                itemButton = PoolManager.Instance.GetControl<ShopItem>();
                if (itemButton == null)
                {
                    itemButton = IoCSetup.Resolve<ShopItem>();    
                }
                
                itemButton.ActionValidator = _actionValidator;
                itemButton.UseClick += ItemUseClickHandler;
                itemButton.Visible = true;
                
                _list.AddChild(itemButton);
            }
            itemButton.InnerContent.gameObject.SetActive(true);
            itemButton.SetItem(def);

            if (itemButton.CompetitionBonus)
            {
                background = itemButton.Instance.transform.Find("Background/Image").gameObject;
                mark = itemButton.Instance.transform.Find("Background/Image/IconContainer/CompetitionBonus").gameObject;
                _hint.RegisterTarget(mark, background, _list, ShopHintClick, null, 5f, i);
            }
        }

        /// <summary>
        /// Builds the hint text by formatting the speed-up template with the bonus value of the
        /// shop item at the active target's id, wrapped in color tags.
        /// </summary>
        protected virtual void ShopHintClick()
        {
            PanelData data = new PanelData();
            data.Set("text", $"[C1C1BF]{string.Format(Language.Common.SpeedUpOn, $"[-][909BB0]{_shopItems[_hint.ActiveTarget.Id].CompetitionBonusValue}[-]")}");
            _hint.SetData(data);
        }

        /// <summary>
        /// Same as ShopHintClick, but reads the bonus value from the inventory snapshot.
        /// </summary>
        protected virtual void InventoryHintClick()
        {
            PanelData data = new PanelData();
            data.Set("text", $"[C1C1BF]{string.Format(Language.Common.SpeedUpOn, $"[-][909BB0]{_inventoryItems[_hint.ActiveTarget.Id].CompetitionBonusValue}[-]")}");
            _hint.SetData(data);
        }

        /// <summary>
        /// Waits one frame, then adds one hidden ShopItem per frame until the list holds more than
        /// 60, so the count ends at 61. Starting from 20 shop items, for example, it adds 41 more
        /// over 41 frames. These controls have their inner content off and are placed at x 3000,
        /// and later fills reuse them by position. The parent panel's updates are off while each is
        /// added. It stops early once the control is no longer created or has no parent panel.
        /// </summary>
        protected IEnumerator FillShopCoroutine()
        {
            yield return null;
            while (true)
            {
                List<ShopItem> shopItems = _list.GetChilds<ShopItem>();                
                if (shopItems.Count > 60)
                {
                    break;
                }

                if (!IsCreated || ParentPanel == null)
                {
                    yield break;
                }

                ShopItem shopItem = PoolManager.Instance.GetControl<ShopItem>();
                if (shopItem == null)
                {
                    shopItem = IoCSetup.Resolve<ShopItem>();    
                }
                
                shopItem.ActionValidator = _actionValidator;
                shopItem.UseClick += ItemUseClickHandler;
                shopItem.Visible = false;

                ParentPanel.AllowUpdate = false;
                _list.AddChild(shopItem);
                shopItem.InnerContent.gameObject.SetActive(false);
                shopItem.SetPositionAndRect(3000, 0, -1, -1);
                ParentPanel.AllowUpdate = true;
                yield return null;
            }
            _fillShopCoroutine = null;           

            CoreBase.Log("FillShopCoroutine done");
        }

        /// <summary>
        /// Builds the inventory view from the user's items, skipping ids missing from the
        /// dictionary (logged), other groups, other types when a type filter is set, and items with
        /// an empty localized name. With none left, the message shows, scrolling is turned off and
        /// no controls are added. Otherwise the items are sorted by SortId and placed like the shop
        /// items.
        /// </summary>
        protected void FillMyItems(ItemGroup group)
        {
            if (group == ItemGroup.None)
            {
                return;
            }
            int index = 0;

            var itemsCount = 0;

            // Cleaning of inventory items
            // (InventoryItems consume much memory, so we clean them when SetInventory method is executed)
            if (_inventoryItems != null)
            {
                for (int i = 0; i < _inventoryItems.Count; ++i)
                {
                    _inventoryItems[i].Clean();
                }
                _inventoryItems.Clear();
            }
            else
            {
                // Only on the first fill are existing InventoryItem children taken for reuse;
                // after the cleanup above the snapshot is empty, so every item then takes a pooled
                // or new control.
                _inventoryItems = _list.GetChilds<InventoryItem>();    
            }

            var itemType = Data.Get<ItemType>("itemType");
            var items = new List<DictionaryInfo.Item>();
            foreach (KeyValuePair<int, Data.ItemData> item in CoreBase.Game.User.Items)
            {
                if (!CoreBase.Game.Dictionary.Items.ContainsKey(item.Key))
                {
                    CoreBase.LogError("Haven't item in dictionary with id " + item.Key);
                    continue;
                }
                var dictItem = CoreBase.Game.Dictionary.Items[item.Key];
                if (dictItem.ItemGroup != group)
                {
                    continue;
                }
                if (dictItem.Type != itemType && itemType != ItemType.None)
                {
                    continue;
                }

                if (string.IsNullOrEmpty(Language.Items.Name[dictItem.Id]))
                {
                    continue;
                }
                items.Add(dictItem);
                itemsCount++;
            }
            _messageSpacing.Visible = itemsCount == 0;
            _message.Visible = itemsCount == 0;
            _list.AllowScroll = itemsCount == 0 ? false : true;
            if (itemsCount == 0)
            {
                return;
            }

            items.Sort((DictionaryInfo.Item def1, DictionaryInfo.Item def2) => def1.SortId - def2.SortId);
            for (int i = 0; i < items.Count; i++)
            {
                DictionaryInfo.Item def = items[i];
                InventoryItem itemButton;
                if (index < _inventoryItems.Count)
                {
                    itemButton = _inventoryItems[index++];
                    itemButton.Visible = true;
                }
                else
                {
                    itemButton = PoolManager.Instance.GetControl<InventoryItem>();
                    if (itemButton == null)
                    {
                        itemButton = IoCSetup.Resolve<InventoryItem>();    
                    }
                    itemButton.ActionValidator = _actionValidator;
                    itemButton.UseClick += ItemUseClickHandler;
                    _list.AddChild(itemButton);
                }
                itemButton.InnerContent.gameObject.SetActive(true);
                itemButton.SetItem(def);

                if (itemButton.CompetitionBonus)
                {
                    GameObject background = itemButton.Instance.transform.Find("Background/Image").gameObject;
                    GameObject mark = itemButton.Instance.transform.Find("Background/Image/IconContainer/CompetitionBonus").gameObject;
                    _hint.RegisterTarget(mark, background, _list, InventoryHintClick, null, 5f, i);
                }
            }
            // Taken again so InventoryHintClick indexes the controls now in the list.
            _inventoryItems = _list.GetChilds<InventoryItem>();
        }

        /// <summary>
        /// Hides every list child and clears the item of each BaseItem, so no stale data survives
        /// into the next fill.
        /// </summary>
        private void HideAll()
        {
            for (int i = 0; i < _list.ChildCount; i++)
            {
                var dynamicChild = _list.GetChild(i);
                dynamicChild.Visible = false;

                var dynamicChildItem = dynamicChild as BaseItem;
                if (dynamicChildItem != null)
                {
                    dynamicChildItem.SetItem(null);
                }
            }
        }

        protected override void RectChanged()
        {
            base.RectChanged();
        }

        /// <summary>
        /// Inner content is active only while the item is visible. Each time it appears its image
        /// is loaded, but Update runs only the first time until _updatedControls is cleared.
        /// </summary>
        private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
        {
            var item = control as BaseItem;
            if (item == null)
            {
                return;
            }
            item.InnerContent.gameObject.SetActive(isVisible);
            if (!isVisible)
            {
                return;
            }
            item.LoadImage();
            if (_updatedControls.ContainsKey(item))
            {
                return;
            }
            _updatedControls[item] = true;
            item.Update();
        }

        /// <summary>
        /// Ignores empty clicks and money purchases. Otherwise it plays the apply sound and routes
        /// by item type. The handlers that send a use request themselves set data.Result to true;
        /// the handlers that only open a dialog leave it unchanged.
        /// </summary>
        private void ItemUseClickHandler(BaseItem.UseItemData data)
        {
            if (data == null || data.Item == null || data.Money)
            {
                return;
            }

            SoundManager.Instance.PlaySoundByName("apply_subject");

            switch (data.Item.Type)
            {
                case ItemType.UserRename:
                    UseItemUserRename();
                    break;
                case ItemType.HeroRename:
                    UseItemHeroRename();
                    break;
                case ItemType.CityRename:
                    UseItemCityRename();
                    break;
                case ItemType.HeroSkin:
                    UseItemHeroSkin();
                    break;
                case ItemType.AvatarImage:
                    UseItemUserAvatar();
                    break;
                case ItemType.HeroReset:
                    UseItemHeroPointsClear();
                    break;
                case ItemType.BookmarkByAmount:
                    UseItemBookmarkIncreaseQuatity(data);
                    break;
                case ItemType.CityInventoryEnlarge:
                    UseItemCityInventoryIncrease(data);
                    break;
                case ItemType.AllianceRename:
                    UseItemAllianceRename();
                    break;
                case ItemType.AllianceSigilSelect:
                    UseItemAllianceUpdateGerb(data);
                    break;
                case ItemType.CityMove:
                    UseItemCityMoveRandom(data);
                    break;
                default:
                    UseItemDefault(data);
                    break;
            }
        }

        private void UseItemUserRename()
        {
            PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ChangePlayerNamePanel>());
        }
        private void UseItemHeroRename()
        {
            PanelManager.ShowHeroChangeName(CoreBase.Game.User.CurrentCityId);
        }
        private void UseItemCityRename()
        {
            PanelManager.Instance.OpenPanel(typeof(ChangeTownNamePanel));
        }
        private void UseItemHeroSkin()
        {
            PanelManager.ShowHeroChangeView(CoreBase.Game.User.CurrentCityId);
        }
        private void UseItemUserAvatar()
        {
            PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ChangePlayerAvatarPanel>());
        }
        private void UseItemHeroPointsClear()
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouSureYouWantToResetHeroSkills,
                delegate
                {
                    CoreBase.Server.Hero.ResetSkills(CoreBase.Game.User.CurrentCityId);
                    PanelManager.Back();
                },
                Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
        }
        private void UseItemBookmarkIncreaseQuatity(BaseItem.UseItemData data)
        {
            // The added slots are the item's dictionary Value times the count used; Value 10 and
            // Count 3 give 30. The message shows 30 and the current bookmark quantity plus 30,
            // formatted with comma separators. The dialog opens before the use request is sent.
            int num2 = CoreBase.Game.Dictionary.Items[data.Item.Id].Value*data.Count;
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                string.Format(Language.Message.NumberOfAvailableBookmarksIncreasedBy10NowYouCanSaveUpToNBookmarks,
                    num2,
                    Helper.FormatNumberWithSeparator(CoreBase.Game.User.BookmarkQuantity + num2, ",")), PanelManager.Back, Language.Common.Close);
            CoreBase.Server.Item.UseItem(1, data.Item.Id, data.Count);
            data.Result = true;
        }
        private void UseItemCityInventoryIncrease(BaseItem.UseItemData data)
        {
            // Added slots are computed the same way as bookmarks, but the message waits for the
            // server's MaxArmorsUpdate event so it can show the new inventory size. The handler
            // unsubscribes itself after the first event.
            var num2 = CoreBase.Game.Dictionary.Items[data.Item.Id].Value*data.Count;
            CoreBase.Server.Item.UseItem(1, data.Item.Id, data.Count);
            ParameterHandler<int> onUpdateInventorySizeHandler = null; // because onUpdateInventorySizeHandler is used in action
            onUpdateInventorySizeHandler = delegate(int inventorySize)
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention,
                                             string.Format(Language.Message.NumberOfAvailableSlotsInInventorySuccessfullyExtendedForAnotherNowYouCanUseSlots,
                                                           Helper.FormatNumberWithSeparator(num2, ","),
                                                           Helper.FormatNumberWithSeparator(inventorySize, ",")), PanelManager.Back, Language.Common.Close);
                CoreBase.Server.User.MaxArmorsUpdate -= onUpdateInventorySizeHandler;
            };
            CoreBase.Server.User.MaxArmorsUpdate += onUpdateInventorySizeHandler;
            data.Result = true;
        }
        /// <summary>
        /// Renaming requires membership in an alliance and the Admin or Organizer role; otherwise
        /// an alert explains which condition failed and no dialog opens.
        /// </summary>
        private void UseItemAllianceRename()
        {
            if (CoreBase.Game.User.Alliance == null)
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ToApplyThisItemYouHaveToBeInClanAndBeItsLeader, PanelManager.Back, Language.Common.Close);
                return;
            }
            if ((CoreBase.Game.User.Alliance != null) && ((CoreBase.Game.User.AllianceRole != AllianceMemberRoleType.Admin) && (CoreBase.Game.User.AllianceRole != AllianceMemberRoleType.Organizer)))
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ToApplyThisItemHasRightOnlyClanLeader, PanelManager.Back, Language.Common.Close);
                return;
            }

            PanelData panelData = new PanelData();
            panelData.Set("caption", Language.Alliance_PlayerIn_ChangeName_Screen.Win_Name);
            PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceChangeNameDialog>(), panelData);
        }
        /// <summary>
        /// Same alliance and role checks as rename; the crest editor opens with the alliance's
        /// current Gerb and the saveGerb flag set.
        /// </summary>
        private void UseItemAllianceUpdateGerb(BaseItem.UseItemData data)
        {
            if (CoreBase.Game.User.Alliance == null)
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ToApplyThisItemYouHaveToBeInClanAndBeItsLeader, PanelManager.Back, Language.Common.Close);
                return;
            }
            if ((CoreBase.Game.User.Alliance != null) && ((CoreBase.Game.User.AllianceRole != AllianceMemberRoleType.Admin) && (CoreBase.Game.User.AllianceRole != AllianceMemberRoleType.Organizer)))
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ToApplyThisItemHasRightOnlyClanLeader, PanelManager.Back, Language.Common.Close);
                return;
            }
            PanelData parameters = new PanelData();
            parameters.Set("caption", Language.Alliance_PlayerIn_Dialog.EditClanEmblem);
            parameters.Set("saveGerb", true);
            parameters.Set("gerb", CoreBase.Game.User.Alliance.Gerb);
            PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceCrestEditDialog>(), parameters);
        }

        /// <summary>
        /// When the city can move now, the confirmation appears at once. Otherwise the relocation
        /// conditions dialog opens first, and its callback asks for confirmation with the flag
        /// telling it to close that dialog too.
        /// </summary>
        private void UseItemCityMoveRandom(BaseItem.UseItemData data)
        {
            int cityId = Data.CityId;
            int itemId = data.Item.Id;
            if (CoreBase.Game.CityManager.CheckCityMove(cityId))
            {
                ShowRelocateAlert(cityId, itemId);
                return;
            }
            PanelManager.OpenCityRelocationConditionsDialog(new Point(), delegate(Point p)
            {
                ShowRelocateAlert(cityId, itemId, true);
            });
        }

        /// <summary>
        /// Yes closes the alert, and also the conditions dialog when one was opened. It then checks
        /// the current city again: if it still can't move, the conditions dialog opens again and
        /// repeats this cycle. Otherwise one item is used for the captured city. No only closes the
        /// alert.
        /// </summary>
        private void ShowRelocateAlert(int cityId, int itemId, bool isTransitWindowCreated = false)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating,
            delegate
            {
                PanelManager.Back();
                if (isTransitWindowCreated)
                {
                    PanelManager.Back();
                }
                if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
                {
                    PanelManager.OpenCityRelocationConditionsDialog(new Point(), delegate(Point p)
                    {
                        ShowRelocateAlert(cityId, itemId, true);
                    });
                }
                else
                {
                    CoreBase.Server.Item.UseItem(cityId, itemId, 1);
                }
            },
            Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
        }

        /// <summary>
        /// Any other type is sent straight to the server for the panel's city with the chosen
        /// count.
        /// </summary>
        private void UseItemDefault(BaseItem.UseItemData data)
        {
            CoreBase.Server.Item.UseItem(Data.CityId, data.Item.Id, data.Count);            
            data.Result = true;
        }
    }
}
