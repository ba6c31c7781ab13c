using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The price of training or healing units: a row for each resource the units cost, shown even
/// while the chosen count makes it 0. Prices come in the order food, wood, stone, iron, silver.
/// </summary>
public class UnitTrainBlockPriceHolder : BuildingImproveBlockPriceHolder
{
	private bool _hasFood;
	private bool _hasWood;
	private bool _hasStone;
	private bool _hasIron;
	private bool _hasSilver;

	public void SetPriceItems(bool food, bool wood, bool stone, bool iron, bool silver)
	{
		_hasFood = food;
		_hasWood = wood;
		_hasStone = stone;
		_hasIron = iron;
		_hasSilver = silver;
	}

	public new void SetPrices(long food, long wood, long stone, long iron, long silver, string prefab = null,
		long foodExt = 0L, long woodExt = 0L, long stoneExt = 0L, long ironExt = 0L, long silverExt = 0L)
	{
		base.SetPrices(food, wood, iron, stone, silver, prefab, foodExt, woodExt, ironExt, stoneExt, silverExt);
	}

	protected override void RebuildItems()
	{
		CleanChilds();
		if (_hasFood || _food > 0) AddPriceWidget(_food, ResourceType.Food, _prefab);
		if (_hasWood || _wood > 0) AddPriceWidget(_wood, ResourceType.Wood, _prefab);
		if (_hasIron || _metal > 0) AddPriceWidget(_metal, ResourceType.Metal, _prefab);
		if (_hasStone || _stone > 0) AddPriceWidget(_stone, ResourceType.Stone, _prefab);
		if (_hasSilver || _silver > 0) AddPriceWidget(_silver, ResourceType.Silver, _prefab);
		Update();
	}
}
