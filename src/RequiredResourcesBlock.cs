/*
 * Shows the resources an improvement needs as a single price row. CreateControls builds a
 * BuildingImproveBlockPriceHolder child and fills it straight away. Each city update refills it
 * through UpdateData. UpdateData reads five resource totals from Data, which holds either a single
 * cost scaled by count or a per-unit list of costs, and passes them to the holder's SetPrices.
 */
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class RequiredResourcesBlock : ImproveBlock
{
	private BuildingImproveBlockPriceHolder _priceHolder;

	public RequiredResourcesBlock()
		: base("Blocks/RequiredResources")
	{
	}

	public override Transform ContentTransform { get { return Instance.transform.Find("Table"); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		
		_priceHolder = new BuildingImproveBlockPriceHolder();
		AddChild(_priceHolder);
		
		// Runs only after the holder exists, because UpdateData writes into it.
		UpdateData();
	}
	
	protected override void CityUpdated(int cityId)
	{
		// A city update can arrive before CreateControls has built the holder, and UpdateData
		// would then call SetPrices on null.
		if (_priceHolder == null) return;
		
		UpdateData();
	}
	
	private void UpdateData()
	{
		// With no Data the holder keeps whatever prices it showed before.
		if (Data == null) return;
		
		ImproveText = Language.ItemsOfResourseReplenishment_Dialog.NecessaryResources;
		// The totals stay zero when Data holds neither key, so the holder then receives five
		// zeros.
		long food = 0;
		long wood = 0;
		long metal = 0;
		long stone = 0;
		long silver = 0;
		if (Data.Contain("obtains"))
		{
			var obtains = Data.Get<DictionaryInfo.Obtains>("obtains");
			int count = Data.Get<int>("count");
			// A missing costBonus means no scaling. Example: costBonus 1.5, count 1 and a price of
			// 101 give 151.5, which the long cast truncates to 151.
			float costBonus = Data.Contain("costBonus") ? Data.Get<float>("costBonus") : 1.0f;
			
			food = (long)(costBonus * count * DataHelper.GetUpgradePrice(obtains, ResourceType.Food));
			wood = (long)(costBonus * count * DataHelper.GetUpgradePrice(obtains, ResourceType.Wood));
			metal = (long)(costBonus * count * DataHelper.GetUpgradePrice(obtains, ResourceType.Metal));
			stone = (long)(costBonus * count * DataHelper.GetUpgradePrice(obtains, ResourceType.Stone));
			silver = (long)(costBonus * count * DataHelper.GetUpgradePrice(obtains, ResourceType.Silver));
		}
		else if (Data.Contain("obtainsList"))
		{
			var obtainsList = Data.Get<System.Collections.Generic.Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData>>("obtainsList");
			// Costs are summed across all units in the list, and a unit whose Resources lack a
			// type adds 0 for it.
			foreach (var obtains in obtainsList)
			{
				food += obtains.Value.Resources.ContainsKey(ResourceType.Food) ? obtains.Value.Resources[ResourceType.Food] : 0;
				wood += obtains.Value.Resources.ContainsKey(ResourceType.Wood) ? obtains.Value.Resources[ResourceType.Wood] : 0;
				metal += obtains.Value.Resources.ContainsKey(ResourceType.Metal) ? obtains.Value.Resources[ResourceType.Metal] : 0;
				stone += obtains.Value.Resources.ContainsKey(ResourceType.Stone) ? obtains.Value.Resources[ResourceType.Stone] : 0;
				silver += obtains.Value.Resources.ContainsKey(ResourceType.Silver) ? obtains.Value.Resources[ResourceType.Silver] : 0;
			}			
		}
		
		_priceHolder.SetPrices(food, wood, metal, stone, silver, "Blocks/RequiredResourcesInfoValue"
			, 0, 0, 0, 0, 0);
	}
}
