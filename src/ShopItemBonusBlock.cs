using System.Collections.Generic;

/// <summary>
/// What a shop item holds, one line each: the items of a chest with their counts, or the
/// bonuses of a town look. Icons load at once or, for lists that load them as they scroll into
/// view, on LoadImage.
/// </summary>
public class ShopItemBonusBlock : DynamicControl
{
	public ShopItemBonusBlock()
		: base("EmptyControl")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = true;
	}

	public void FillItems(Dictionary<int, int> items, bool autoLoadImage)
	{
		foreach (var pair in items)
		{
			DictionaryInfo.Item item;
			if (!CoreBase.Game.Dictionary.Items.TryGetValue(pair.Key, out item))
			{
				continue;
			}
			Add(new ShopItemBonusItem(item.Name, "x" + Helper.FormatNumberWithSeparator(pair.Value), item.IconURL), autoLoadImage);
		}
	}

	public void FillBoosts(Dictionary<int, double> boosts, bool autoLoadImage)
	{
		foreach (var pair in boosts)
		{
			Add(new ShopItemBonusItem((string)Language.Boosts.BoostsName[pair.Key], string.Format("+{0}%", pair.Value), null), autoLoadImage);
		}
	}

	public void LoadImage()
	{
		foreach (var line in GetChilds<ShopItemBonusItem>())
		{
			line.LoadImage();
		}
	}

	private void Add(ShopItemBonusItem line, bool autoLoadImage)
	{
		AddChild(line);
		if (autoLoadImage)
		{
			line.LoadImage();
		}
	}
}
