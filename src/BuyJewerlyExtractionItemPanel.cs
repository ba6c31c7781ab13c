/*
 * Builds a caption panel that lists, as shop rows, every dictionary item of jewel type with normal
 * access, for removing a gem from an armor slot. FillList creates each row through IoC with the
 * material class from panel data and routes its use click to ItemOnUseClick. A non-money use reads
 * the armor data, hero flag and jewel slot from panel data, sends RemoveJewel, and subscribes to
 * BasePlugin.Waiting. The first waiting notification that is not Send logs the item, unsubscribes
 * the handler and goes back. _item carries the chosen item from the click to that callback.
 */
using System;
using System.Collections.Generic;

using Server;
using Braredex.Vikings.Server.API.Dictionary;

internal class BuyJewerlyExtractionItemPanel : CaptionPanel
{
	public BuyJewerlyExtractionItemPanel()
	{
	}
	/// <summary>
	/// Order matters: the background must exist before the description block, scroll and bottom
	/// spacing are parented to it, and FillList needs _scroll assigned.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		base.Caption = Language.Jewellery_Dialog.RemoveGem;
		this._background = this.AddBackgroundAndTopBorder();
		this._background.AddChild<JewerlyExctractionShopDescriptionBlock>(new JewerlyExctractionShopDescriptionBlock("BuildingsPanel/Jewelry/JewerlyShopDescription"));
		this._scroll = this._background.AddChild<Scroll>();
		this._background.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));
		this.FillList();
	}
	/// <summary>
	/// Returns the control that becomes the parent of the description, scroll and bottom spacing,
	/// so an override changes the whole panel body.
	/// </summary>
	protected virtual DynamicControl AddBackgroundAndTopBorder()
	{
		BackgroundControl backgroundControl = new BackgroundControl();
		base.AddChild<BackgroundControl>(backgroundControl);
		backgroundControl.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(14));
		return backgroundControl;
	}
	private void FillList()
	{
		// Clearing first keeps a repeated call from adding duplicate rows.
		this._scroll.CleanChilds();
		List<DictionaryInfo.Item> jewerlyExtractItems = this.GetJewerlyExtractItems();
		MaterialClassType data = this.GetData<MaterialClassType>("class");
		for (int i = 0; i < jewerlyExtractItems.Count; i++)
		{
			DictionaryInfo.Item item = jewerlyExtractItems[i];
			JewerlyExtractionShopItem jewerlyExtractionShopItem = IoCSetup.Resolve<JewerlyExtractionShopItem>(new object[]
			{
				data
			});
			// The item is set before the row is added, because the row's CreateControls reads Item
			// to pick its state.
			jewerlyExtractionShopItem.SetItem(item);
			jewerlyExtractionShopItem.UseClick += new ParameterHandler<BaseItem.UseItemData>(this.ItemOnUseClick);
			this._scroll.AddChild<SpacingControl>(new SpacingControl(0, 3));
			this._scroll.AddChild<JewerlyExtractionShopItem>(jewerlyExtractionShopItem);
			jewerlyExtractionShopItem.LoadImage();
		}
		this._scroll.Update();
	}
	private void ItemOnUseClick(BaseItem.UseItemData data)
	{
		// Money uses stop here without sending a command or setting Result.
		if (data.Money)
		{
			return;
		}
		Data.ArmorData data2 = this.GetData<Data.ArmorData>("armorData");
		bool data3 = this.GetData<bool>("heroArmor");
		int data4 = this.GetData<int>("jewelSlot");
		this._item = data.Item;
		SoundManager.Instance.PlaySoundByName("gem_remove", string.Empty);
		CoreBase.Server.Craft.RemoveJewel(CoreBase.Game.User.CurrentCityId, data3, data2.Key, data2.SlotId, data4, this._item.Id, false);
		// The subscription pairs with the self-removal in WaitUseCommandHandler, so each click
		// adds exactly one handler that lives until its completion.
		BasePlugin.Waiting += new Parameter3Handler<string, CommandWaitingType, int>(this.WaitUseCommandHandler);
		data.Result = true;
	}
	private void WaitUseCommandHandler(string v1, CommandWaitingType type, int error)
	{
		// Send notifications are skipped; any later type ends the wait whatever the error value.
		if (type == CommandWaitingType.Send)
		{
			return;
		}
		if (this._item != null)
		{
			CoreBase.Log(string.Format("Item used: '{0}'", this._item.Name));
		}
		this._item = null;
		BasePlugin.Waiting -= new Parameter3Handler<string, CommandWaitingType, int>(this.WaitUseCommandHandler);
		PanelManager.Back();
	}
	/// <summary>
	/// Row order follows the enumeration order of the dictionary's item map.
	/// </summary>
	private List<DictionaryInfo.Item> GetJewerlyExtractItems()
	{
		List<DictionaryInfo.Item> list = new List<DictionaryInfo.Item>();
		using (Dictionary<int, DictionaryInfo.Item>.Enumerator enumerator = CoreBase.Game.Dictionary.Items.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, DictionaryInfo.Item> e = enumerator.Current;
				if (e.Value.Type == Braredex.Vikings.Server.API.Dictionary.ItemType.JewelItem)
				{
					if (e.Value.AccessType == Braredex.Vikings.Server.API.Dictionary.ItemAccessTypes.Normal)
					{
						list.Add(e.Value);
					}
				}
			}
		}
		return list;
	}
	protected DynamicControl _background;
	protected Scroll _scroll;
	private DictionaryInfo.Item _item;
}
