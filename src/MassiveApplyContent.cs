using System;
using EZData;
using UnityEngine.Events;

/// <summary>
/// How many of an item to use or buy at once (Data "itemId", "mode"): a slider up to what the
/// player has (Use) or up to a hundred (Buy, BuyAndUse); Apply hands the count to the item's
/// action (Data "massive_apply_action").
/// </summary>
public class MassiveApplyContent : DynamicControl
{
	private const int MaxBought = 100;

	public readonly SliderContext Slider = new SliderContext();
	private readonly Property<string> _privateItemNameProperty = new Property<string>();

	public MassiveApplyContent()
		: base("Items/MassiveApplyContent")
	{
	}

	public Property<string> ItemNameProperty { get { return _privateItemNameProperty; } }
	public string ItemName { get { return ItemNameProperty.GetValue(); } set { ItemNameProperty.SetValue(value); } }

	private DictionaryInfo.Item Item
	{
		get
		{
			DictionaryInfo.Item item;
			return CoreBase.Game.Dictionary.Items.TryGetValue(Data.Get<int>("itemId"), out item) ? item : null;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var item = Item;
		if (item == null)
		{
			return;
		}
		ItemName = item.Name;
		var max = MaxBought;
		if (Data.Get<MassiveActionConst.Mode>("mode") == MassiveActionConst.Mode.Use)
		{
			var owned = DataHelper.GetUserItem(item.Id);
			max = owned != null ? owned.Count : 0;
		}
		Slider.Init(Math.Min(1, max), Math.Max(1, max), 1, this, null);
	}

	public void ApplyClick()
	{
		var item = Item;
		var action = Data.Get<UnityAction<BaseItem.UseItemData>>("massive_apply_action");
		var count = Slider.SelectedCount;
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.Back();
		if (item != null && action != null && count > 0)
		{
			action(new BaseItem.UseItemData(item, Data.Get<MassiveActionConst.Mode>("mode") != MassiveActionConst.Mode.Use, count));
		}
	}

	public void CancelClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close");
		PanelManager.Back();
	}
}
