/*
 * Opens shortage dialogs, item shops, the boost panel and its dialogs, and the city relocation
 * conditions. Each method builds a PanelData and opens the panel. Callbacks such as the yes action
 * or the relocation action are stored as entries for the dialog to read, under "yesClicked" or
 * under CityRelocationContent.UseActionKey. The gold shortfall dialogs start from an empty
 * PanelData, while the shops and boost dialogs use CityData for the current city.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public partial class PanelManager
{
	/// <summary>The gold shortfall; it closes with the given control, and count is the gold asked.</summary>
	public static void OpenNotEnoughtMoneyDialog(DynamicControl parentControl = null, Action closeAction = null, int count = 0)
	{
		var data = new PanelData();
		data.Set("parentControl", parentControl);
		// The count defaults to 0 and is stored even then.
		data.Set("count", count);
		Open<NotEnoughMoneyDialog>(data);
	}

	/// <summary>The clan creation shortfall: the dialog closes with the given control.</summary>
	public static void OpenNotEnoughtMoneyForClanDialog(DynamicControl parentControl, Action closeAction)
	{
		var data = new PanelData();
		data.Set("parentControl", parentControl);
		// This overload stores only the control, with no count.
		Open<NotEnoughMoneyDialog>(data);
	}


	public static void OpenItemShop(ItemType itemType, int tabIndex = -1)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("itemType", itemType);
		// -1 means "not given", so the shop opens on its own default tab.
		if (tabIndex >= 0) data.Set("tabIndex", tabIndex);
		Open<ItemShopPanel>(data);
	}

	public static void OpenRequirementItemShop(DictionaryInfo.ItemPrice price)
	{
		// The item is looked up by the price's id, and the price value, cast to int, becomes the
		// quantity.
		OpenRequirementItemShop(CoreBase.Game.Dictionary.Items[price.ItemId], (int)price.Value);
	}

	public static void OpenRequirementItemShop(DictionaryInfo.Item item, int quantity)
	{
		// A missing item opens nothing.
		if (item == null) return;
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		// The panel takes its caption from the item's name and filters by its type and group.
		data.Set("captionName", item.Name);
		data.Set("itemType", item.Type);
		data.Set("itemGroup", item.ItemGroup);
		data.Set("requiredItemId", item.Id);
		data.Set("requiredQuantity", quantity);
		Open<RequirementItemPanel>(data);
	}

	public static void OpenBoostPanel()
	{
		Open<BoostPanel>(CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void ShowActivateBoostDialog(DictionaryInfo.Item item, BoostType boostType, Action yesAction)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("item", item);
		data.Set("boostType", boostType);
		data.Set("yesClicked", yesAction);
		Instance.OpenPanel(IoCSetup.ResolveType<ActivateBoostDialog>(), data);
	}

	public static void ShowHasAlreadyActivatedBoostDialog(DictionaryInfo.Item item, Action yesAction)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("item", item);
		data.Set("yesClicked", yesAction);
		Open<HasAlreadyActivatedCitySkinDialog>(data);
	}

	public static void OpenCityRelocationConditionsDialog(Point point, Action<Point> useAction)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("caption", Language.Message.Attention);
		// The target point goes in the WorldLocationPoint property, and the caption is always the
		// generic attention text.
		data.WorldLocationPoint = point;
		data.Set(CityRelocationContent.UseActionKey, useAction);
		Open<CityRelocationConditionsDialog>(data);
	}
}
