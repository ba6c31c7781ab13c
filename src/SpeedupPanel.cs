/*
 * Lists speedup items for a running process, lets the player use or buy them, and closes the
 * parent panel once the remaining time reaches zero. CreateControls builds the layout and fills
 * the scroll with one ResourceItem per candidate item, suitable item first. It then starts a
 * one-second poll that re-marks the suitable row, while a per-frame callback watches for the timer
 * to finish. ShowMassiveSpeedupBlock switches to a single-item mode with a count slider and
 * use/buy buttons; the cancel action it installs, which Back also runs, restores the full list.
 * Subclasses supply RemainingTime, the top SpeedupBlock and the server call in UseClickHandler.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using System;

public abstract class SpeedupPanel : CaptionPanel
{
	/// <summary>
	/// Rows in the order FillList added them; hint targets store an index into this list that
	/// HintClick reads back.
	/// </summary>
	private List<ResourceItem> _items = new List<ResourceItem>();

	/// <summary>
	/// Item filter: GetSuitableItem and GetSpeedupList skip every dictionary item whose Type
	/// differs from this value.
	/// </summary>
	protected ItemType ItemType = ItemType.Speedup;

	protected DynamicControl _background;

	protected Scroll _scroll;

	private bool _isBack = false;

	private HintControl _hint;

	/// <summary>
	/// The item GetSpeedupList put first; CheckSuitableItem compares the current choice against it.
	/// </summary>
	private DictionaryInfo.Item _lastSuitableItem;

	protected ISpeedupPanelHelper _helper;

	protected SpeedupPanelHelper _hintHelper;

	protected MassiveSpeedupBlock _massiveSpeedupBlock;

	protected MassiveSpeedupButtonsBlock _massiveSpeedupButtonsBlock;

	/// <summary>
	/// False while the massive block is open, so Back runs _cancelAction instead of the base
	/// behaviour; set back to true once cancel restores the list.
	/// </summary>
	private bool _useNativeBack;

	/// <summary>
	/// Kept so a later ShowMassiveSpeedupBlock can unsubscribe the previous handler from both
	/// OnCancel events before adding a new one.
	/// </summary>
	private UnityEngine.Events.UnityAction _cancelAction;

	protected SpeedupBlock _speedupBlock;

	protected abstract float RemainingTime { get; }

	protected override void CreateControls()
	{
		base.CreateControls();

		// Removed again in Clean; every frame OnTimeRemainingUpdate checks whether the process has
		// finished.
		PanelManager.Instance.FrameUpdate += OnTimeRemainingUpdate;

		_helper = IoCSetup.Resolve<ISpeedupPanelHelper>();
		_hintHelper = IoCSetup.Resolve<SpeedupPanelHelper>();

		_helper.BeforeBackgroundSpacing(this);

		_background = new BackgroundControl();
		this.AddChild(_background);

		_helper.BackgroundTopSpacing(_background);

		// The subclass block is added to the background before the scroll, so it precedes the item
		// list.
		_speedupBlock = AddSpeedupBlock();

		_scroll = new Scroll();
		_background.AddChild(_scroll);

		_helper.AfterScrollSpacing(_background);

		Caption = Language.SpeedUpProcess_Dialog.Win_Name;

		// The hint must exist before FillList, which registers competition-bonus markers on it.
		_hint = new HintControl(_scroll.Instance, 50);

		FillList();
		// Starts a poll that reschedules itself until the panel is cleaning or the game is not
		// started.
		CheckSuitableItem();

		// Added after FillList, so both massive blocks follow the item rows among the scroll's
		// children.
		AddMassiveSpeedupBlock();
	}

	/// <summary>
	/// Enters single-item mode for the row containing target. It scrolls that row into place, hides
	/// every other row and disables the row's own controls. It then places the massive block under
	/// the row and the button block at the list's bottom edge, and locks scrolling. Nothing happens
	/// when no UIListBox lies above the row.
	/// </summary>
	public void ShowMassiveSpeedupBlock(GameObject target, int itemId, MassiveActionConst.Mode mode)
	{
		UIListBox listBox = NGUITools.FindInParents<UIListBox>(GetControlRoot(target.transform).transform);
		if (listBox != null)
		{
			listBox.AllowAnyScrollPosition = true;

			UIRect rtControlRoot = GetControlRoot(target.transform).GetComponent<UIRect>();

			// In NGUI worldCorners[1] is the top-left corner, so this is the list box top in
			// screen pixels measured from the screen top.
			float scrollTotal = Ngui.Camera.WorldToScreenPoint(listBox.worldCorners[1]).y - Screen.height;
			float scrollCurrent = PanelManager.Instance.PanelsRoot.InverseTransformPoint(rtControlRoot.transform.position).y + listBox.ScrollAbsolutePosition;
			
			// Screen pixels are divided by the panel scale and the row's offset is subtracted,
			// truncated to int. For example, scrollTotal -200 at Scale 2 gives -100; with
			// scrollCurrent -400 the list scrolls by +300.
			int scrollDelta = (int)((scrollTotal) / PanelManager.Instance.Scale  - scrollCurrent);
			listBox.ScrollToPosition(listBox.ScrollAbsolutePosition + scrollDelta);
			

			List<ResourceItem> listResourceItems = _scroll.GetChilds<ResourceItem>();
			foreach (ResourceItem control in listResourceItems)
			{
				// Rows are matched by game object against the control root, so only the targeted
				// row stays visible.
				if (control.UIWidget.gameObject != rtControlRoot.gameObject)
				{
					control.UIWidget.gameObject.SetActive(false);
				}
				else
				{
					control.ControlsDisabled = true;
				}
			}

			var anchors = _massiveSpeedupBlock.UIWidget.transform.localPosition;
			// Minus the row height minus the scroll offset, so the block sits just below the row
			// however far the list has scrolled.
			anchors.y = -((UIWidget)rtControlRoot).height - listBox.ScrollAbsolutePosition;
			_massiveSpeedupBlock.UIWidget.transform.localPosition = anchors;

			_massiveSpeedupBlock.MassiveSpeedupBlockVisible = true;
			_massiveSpeedupBlock.Mode = mode;
			_massiveSpeedupBlock.Item = CoreBase.Game.Dictionary.Items[itemId];
			_massiveSpeedupBlock.SpeedupBlock = _speedupBlock;
			_massiveSpeedupBlock.UpdateData();

			_massiveSpeedupButtonsBlock.MassiveSpeedupButtonsVisible = true;
			_massiveSpeedupButtonsBlock.Mode = mode;
			_massiveSpeedupButtonsBlock.UpdateData();

			anchors = _massiveSpeedupButtonsBlock.UIWidget.transform.position;
			// worldCorners[0] is the bottom-left corner: the buttons are pinned to the list bottom
			// in world space, then shifted by the scroll offset locally.
			anchors.y = listBox.worldCorners[0].y;
			_massiveSpeedupButtonsBlock.UIWidget.transform.position = anchors;

			anchors = _massiveSpeedupButtonsBlock.UIWidget.transform.localPosition;
			anchors.y -= listBox.ScrollAbsolutePosition;
			_massiveSpeedupButtonsBlock.UIWidget.transform.localPosition = anchors;

			Transform tr = this.UIPanel.gameObject.transform.FindChild("BackgroundControl");
			
			if (tr != null)
			{
				// Shrinks the background by the button block height one frame later; the cancel
				// action adds the same height back, so the two must stay paired.
				Helper.Wait1Frame(() => 
				{
					UIWidget backgroundWidget = tr.gameObject.GetComponent<UIWidget>();
					backgroundWidget.height -= _massiveSpeedupButtonsBlock.UIWidget.height;
				});
			}

			listBox.LockScroll = true;

			// Unhooks the previous cancel handler so repeated openings do not stack handlers.
			if (_cancelAction != null)
			{
				_massiveSpeedupButtonsBlock.OnCancel -= _cancelAction;
				_massiveSpeedupBlock.OnCancel -= _cancelAction;
			}
			_cancelAction = new UnityEngine.Events.UnityAction(() =>
			{
				// While time remains and the block is open, cancelling restores the rows, hides
				// both blocks, unlocks scrolling and regrows the background. Otherwise, with the
				// time run out or the block already hidden, it closes the parent panel.
				if (RemainingTime > 0 && _massiveSpeedupBlock.MassiveSpeedupBlockVisible)
				{ 
					if (this.UIPanel != null)
					{
						listBox.AllowAnyScrollPosition = false;

						foreach (var control in listResourceItems)
						{
							control.UIWidget.gameObject.SetActive(true);
							control.ControlsDisabled = false;
						}

						_massiveSpeedupBlock.MassiveSpeedupBlockVisible = false;
						_massiveSpeedupButtonsBlock.MassiveSpeedupButtonsVisible = false;

						listBox.LockScroll = false;

						Transform tr1 = this.UIPanel.gameObject.transform.FindChild("BackgroundControl");

						if (tr1 != null)
						{
							UIWidget backgroundWidget = tr1.gameObject.GetComponent<UIWidget>();
							backgroundWidget.height += _massiveSpeedupButtonsBlock.UIWidget.height;
						}
					}
					// Once the list is restored, Back falls through to base.Back again.
					_useNativeBack = true;
				}
				else
				{
					PanelManager.Close(this.ParentPanel);
				}
			});
			_massiveSpeedupButtonsBlock.OnCancel += _cancelAction;
			_massiveSpeedupBlock.OnCancel += _cancelAction;

			// Set after subscribing, so from now on Back routes to the cancel action.
			_useNativeBack = false;
		}
	}

	/// <summary>
	/// Returns true to report Back as handled when a cancel action is pending.
	/// </summary>
	public override bool Back()
	{
		if (!_useNativeBack && (_cancelAction != null))
		{
			_cancelAction();
			return true;
		}
		else
		{
			return base.Back();
		}
	}

	/// <summary>
	/// Both buttons send the slider's selected count and ignore a count of zero. The boolean
	/// argument, false for use and true for buy-and-use, is what subclasses forward as data.Money.
	/// </summary>
	protected virtual void AddMassiveSpeedupBlock()
	{
		_massiveSpeedupBlock = new MassiveSpeedupBlock();
		_scroll.AddChild(_massiveSpeedupBlock);

		_massiveSpeedupButtonsBlock = new MassiveSpeedupButtonsBlock();
		_scroll.AddChild(_massiveSpeedupButtonsBlock);

		_massiveSpeedupButtonsBlock.OnUse += () =>
		{
			if (_massiveSpeedupBlock.Slider.SelectedCount > 0)
			{
				int count = _massiveSpeedupBlock.Slider.SelectedCount;
				var data = new BaseItem.UseItemData(_massiveSpeedupBlock.Item, false, count);

				UseClickHandler(data);
			}
		};

		_massiveSpeedupButtonsBlock.OnBuyAndUse += () =>
		{
			if (_massiveSpeedupBlock.Slider.SelectedCount > 0)
			{
				var data = new BaseItem.UseItemData(_massiveSpeedupBlock.Item, true, _massiveSpeedupBlock.Slider.SelectedCount);

				UseClickHandler(data);
			}
		};
	}

	/// <summary>
	/// Walks upward to the nearest transform carrying NguiItemDataContext. The topmost transform,
	/// which has no parent, is never checked, and null is returned when nothing matches.
	/// </summary>
	protected GameObject GetControlRoot(Transform t)
	{
		while (t.parent != null)
		{
			if (t.GetComponent<NguiItemDataContext>() != null)
			{
				return t.gameObject;
			}

			t = t.parent;
		}
		return null;
	}

	protected abstract SpeedupBlock AddSpeedupBlock();

	protected abstract void UseClickHandler(BaseItem.UseItemData data);

	/// <summary>
	/// Stops the frame callback first, releases the hint, pools the rows, then lets the base class
	/// clean up.
	/// </summary>
	public override void Clean()
	{
		PanelManager.Instance.FrameUpdate -= OnTimeRemainingUpdate;

		if (_hint != null)
		{
			_hint.Clean();
			_hint = null;
		}

		SaveItemsToPool();

		base.Clean();
	}

	/// <summary>
	/// Called by subclasses after a successful speedup; it only re-marks existing rows and does not
	/// rebuild them.
	/// </summary>
	protected void UpdateScroll()
	{
		UpdateSuitable();
	}

	/// <summary>
	/// Hides the buy button and price on non-buyable rows (it never re-shows them), and selects and
	/// marks only the row whose item is the current suitable item; a null choice leaves every row
	/// unselected.
	/// </summary>
	private void UpdateSuitable()
	{
		List<ResourceItem> list = _scroll.GetChilds<ResourceItem>();
		var suitableItem = GetSuitableItem();

		foreach (ResourceItem control in list)
		{
			if (!IsBuyable(control.Item))
			{
				control.BuyAndUseButtonVisible = false;
				control.PriceVisible = false;
			}

			if (control.Item == suitableItem)
			{
				control.Selected = true;
				control.SuitableMarkVisible = true;
			}
			else
			{
				control.Selected = false;
				control.SuitableMarkVisible = false;
			}
		}
	}

	/// <summary>
	/// Candidates are items of ItemType that are buyable or already owned. Returns null when there
	/// are none; otherwise returns the item DataHelper.FindSuitableItem picks for RemainingTime,
	/// which always becomes orderedList[0].
	/// </summary>
	private DictionaryInfo.Item GetSuitableItem()
	{
		List<DictionaryInfo.Item> list = new List<DictionaryInfo.Item>();

		foreach (KeyValuePair<int, DictionaryInfo.Item> pair in CoreBase.Game.Dictionary.Items)
		{
			if (pair.Value.Type != ItemType)
			{
				continue;
			}

			if (!IsBuyable(pair.Value) && !CoreBase.Game.User.Items.ContainsKey(pair.Value.Id))
			{
				continue;
			}

			list.Add(pair.Value);
		}

		if (list.Count < 1)
			return null;

		var item = DataHelper.FindSuitableItem(list, RemainingTime);

		list.Remove(item);
		list.Sort((def1, def2) => def1.SortId - def2.SortId);

		var orderedList = new List<DictionaryInfo.Item>();
		orderedList.Add(item);
		orderedList.AddRange(list);

		return orderedList.Count > 0 ? orderedList[0] : null;
	}

	/// <summary>
	/// Creates a row for every item in GetSpeedupList order, reusing pooled controls and falling
	/// back to CreateItemBlock when the pool is empty. Only the first row starts selected, and the
	/// scroll is updated and reset to the top afterwards.
	/// </summary>
	private void FillList()
	{
		LockUpdate(true);

		SaveItemsToPool();

		List<DictionaryInfo.Item> list = GetSpeedupList();

		bool f = true;
		foreach (DictionaryInfo.Item def in list)
		{
			var control = PoolManager.Instance.GetControl<ResourceItem>();

			if (control == null)
			{
				control = CreateItemBlock(); 
			}

			control.SetItem(def);
			control.Selected = f;
			// Every row's use click goes straight to the subclass UseClickHandler.
			control.UseClick += UseClickHandler;

			_scroll.AddChild(control);
			_helper.ListItemSpacing(_scroll);

			_items.Add(control);

			f = false;

			if (control.CompetitionBonus)
			{
				var background = control.Instance.transform.Find("Background/Image").gameObject;
				var marker = control.Instance.transform.Find("Background/Image/IconContainer/CompetitionBonus").gameObject;
				// _items.Count - 1 is this row's position in _items, which HintClick reads back as
				// ActiveTarget.Id.
				_hint.RegisterTarget(marker, background, _scroll, HintClick, null, 5f, _items.Count - 1, 720);
			}
		}

		LockUpdate(false);
		_scroll.Update();
		_scroll.ScrollToPosition(0);
	}

	protected virtual ResourceItem CreateItemBlock()
	{
		return new ResourceItem("GameItem");
	}

	/// <summary>
	/// Any access type other than FreePayment counts as buyable; non-buyable items are listed only
	/// if the user owns them.
	/// </summary>
	virtual protected bool IsBuyable(DictionaryInfo.Item item)
	{
		return item.AccessType != Braredex.Vikings.Server.API.Dictionary.ItemAccessTypes.FreePayment;
	}

	private void HintClick()
	{
		var data = new PanelData();
		data.Set("offset", _hintHelper.GetHintOffset());
		// Inserts the row's bonus value into Language.Common.SpeedUpOn through string.Format,
		// wrapped in NGUI colour tags.
		data.Set("text", string.Format("[C1C1BF]" + Language.Common.SpeedUpOn, "[-][909BB0]" + _items[_hint.ActiveTarget.Id].CompetitionBonusValue + "[-]"));
		_hint.SetData(data);
	}

	private void SaveItemsToPool()
	{
		// Pools BaseItem children before removing them, so FillList can take them back from
		// PoolManager.
		_scroll.AddChildsToPool<BaseItem>();
		_scroll.CleanChilds();
	}

	/// <summary>
	/// Order: suitable item first, then smaller-or-equal values descending, then larger values
	/// descending. For values 60, 300, 900 and 3600 with 300 suitable, the result is 300, 60, 3600,
	/// 900.
	/// </summary>
	private List<DictionaryInfo.Item> GetSpeedupList()
	{
		List<DictionaryInfo.Item> list = new List<DictionaryInfo.Item>();

		foreach (KeyValuePair<int, DictionaryInfo.Item> pair in CoreBase.Game.Dictionary.Items)
		{
			if (pair.Value.Type != ItemType)
			{
				continue;
			}

			if (!IsBuyable(pair.Value) && !CoreBase.Game.User.Items.ContainsKey(pair.Value.Id))
			{
				continue;
			}

			list.Add(pair.Value);
		}

		var suitableItem = DataHelper.FindSuitableItem(list, RemainingTime);

		list.Remove(suitableItem);
		list.Sort((def1, def2) => def2.Value - def1.Value);

		_lastSuitableItem = suitableItem;

		List<DictionaryInfo.Item> listAdditional = new List<DictionaryInfo.Item>();

		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].Value > suitableItem.Value)
			{
				listAdditional.Add(list[i]);
				list.Remove(list[i]);
				// Stepping back after Remove keeps the index on the element that shifted into this
				// slot.
				i--;
			}
		}

		listAdditional.Sort((def1, def2) => def2.Value - def1.Value);

		list.AddRange(listAdditional);

		var orderedList = new List<DictionaryInfo.Item> { suitableItem };
		orderedList.AddRange(list);

		return orderedList;
	}

	/// <summary>
	/// Re-marks rows when the suitable item has changed, then reschedules itself through
	/// Helper.Wait with 1f.
	/// </summary>
	private void CheckSuitableItem()
	{
		if (this.IsCleaning)
		{
			return;
		}
		if (!CoreBase.Game.IsStarted)
		{
			return;
		}

		// _lastSuitableItem is set only in GetSpeedupList, so once the choice differs this refresh
		// runs on every tick.
		if (_lastSuitableItem != GetSuitableItem())
		{
			UpdateSuitable();
		}

		Helper.Wait(1f, CheckSuitableItem);
	}

	/// <summary>
	/// Closes the parent panel when RemainingTime is approximately zero; subclasses return 0 when
	/// their queue data is missing, which also closes it.
	/// </summary>
	protected void OnTimeRemainingUpdate()
	{
		if (this.IsCleaning)
		{
			return;
		}
		if (!CoreBase.Game.IsStarted)
		{
			return;
		}

		if (!Mathf.Approximately(RemainingTime, 0) || this.IsCleaning)
			return;

		PanelManager.Close(this.ParentPanel);
	}
}
