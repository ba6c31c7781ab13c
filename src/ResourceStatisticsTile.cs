/*
 * Tile showing the current city's hourly gain for one resource. It recomputes the count whenever
 * CityManager raises ResourcesChanged. It subscribes in CreateControls and must unsubscribe in
 * Clean.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class ResourceStatisticsTile : StatisticsTile
{
	public ResourceStatisticsTile(StatisticCategoryType type, StatisticsItemType itemType) : base(type, itemType)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		CoreBase.Game.CityManager.ResourcesChanged += UpdateInfo;
		UpdateInfo();
	}

	public override void Clean()
	{
		CoreBase.Game.CityManager.ResourcesChanged -= UpdateInfo;
		base.Clean();
	}

	private void UpdateInfo()
	{
		var count = GetCount();
		// For example, a gain of -250.7 picks red b91d08 and shows -250 after the int cast; zero
		// or more uses the dark text color.
		Count = string.Format("[{0}]{1}[-]", count < 0 ? "b91d08" : "461e1a", string.Format(Language.Stronghold_Dialog.NumberPerHour, Helper.FormatNumberWithSeparator((int)GetCount())));
	}

	private float GetCount()
	{
		return CoreBase.Game.User.CurrentCity.Resources[GetResourceType()].GainHour;
	}

	/// <summary>
	/// Item types that are not resources map to Undefined, which is then used as the key into the
	/// city's resources.
	/// </summary>
	private ResourceType GetResourceType()
	{
		switch (ItemType)
		{
			case StatisticsItemType.Food:
				return ResourceType.Food;
			case StatisticsItemType.Wood:
				return ResourceType.Wood;
			case StatisticsItemType.Metal:
				return ResourceType.Metal;
			case StatisticsItemType.Stone:
				return ResourceType.Stone;
			case StatisticsItemType.Silver:
				return ResourceType.Silver;
			default:
				return ResourceType.Undefined;
		}
	}
}
