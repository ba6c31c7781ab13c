using System;
using EZData;
using UnityEngine.Events;

/// <summary>
/// Using several speed-up items at once: a slider picks how many of the item, up to as many as
/// cover the time left (and, for Use, as many as the player has). Cancel closes the block.
/// </summary>
public class MassiveSpeedupBlock : DynamicControl
{
	public MassiveActionConst.Mode Mode;
	public DictionaryInfo.Item Item;
	public SpeedupBlock SpeedupBlock;
	public readonly SliderContext Slider = new SliderContext();

	private readonly Property<bool> _privateMassiveSpeedupBlockVisibleProperty = new Property<bool>();
	private readonly Property<string> _privateItemNameProperty = new Property<string>();

	public MassiveSpeedupBlock()
		: base("Speedup/MassiveSpeedupBlock")
	{
	}

	public event UnityAction OnCancel;

	public Property<bool> MassiveSpeedupBlockVisibleProperty { get { return _privateMassiveSpeedupBlockVisibleProperty; } }
	public bool MassiveSpeedupBlockVisible
	{
		get { return MassiveSpeedupBlockVisibleProperty.GetValue(); }
		set { MassiveSpeedupBlockVisibleProperty.SetValue(value); }
	}

	public Property<string> ItemNameProperty { get { return _privateItemNameProperty; } }
	public string ItemName { get { return ItemNameProperty.GetValue(); } set { ItemNameProperty.SetValue(value); } }

	public void UpdateData()
	{
		if (Item == null)
		{
			return;
		}
		ItemName = Item.Name;
		var remaining = SpeedupBlock != null ? SpeedupBlock.RemainingTime : 0f;
		var needed = Item.Value > 0 ? Math.Max(1, (int)Math.Ceiling(remaining / Item.Value)) : 1;
		var max = needed;
		if (Mode == MassiveActionConst.Mode.Use)
		{
			var owned = DataHelper.GetUserItem(Item.Id);
			max = Math.Min(needed, owned != null ? owned.Count : 0);
		}
		Slider.Init(Math.Min(1, max), Math.Max(max, 1), 1, this, null);
	}

	public void CancelClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close");
		MassiveSpeedupBlockVisible = false;
		if (OnCancel != null)
		{
			OnCancel();
		}
	}
}
