/*
 * Sets titles and icons for sentinel search results. City entries show their owner's name.
 * Resource entries show the player's name, another user's name or a not-captured title, and pick
 * an icon sprite from the location type. The trailing constants give the item control a 750 by 200
 * size.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
	public class CityLocation : global::CityLocation
	{
		public CityLocation(Data.WorldLocationData worldLocationData) : base(worldLocationData)
		{
		}

		protected override void UpdateTitle(bool isFriend)
		{
			// isFriend is ignored; the title is always the owner's name.
			Title = WorldLocationData.Data.User.Name;
		}
	}

	public class ResourceLocation : global::ResourceLocation
	{
		public ResourceLocation(Data.WorldLocationData worldLocationData, string prefab = "BuildingsPanel/Sentinel/SearchTab/Item/Locations/ResourceLocation")
			: base(worldLocationData, prefab)
		{
		}

		protected override void UpdateMyUserNameTitle()
		{
			Title = Game.User.Name;
		}

		protected override void UpdateUserNameTitle(string userName, bool isFriend)
		{
			Title = userName;
		}

		protected override void UpdateLocationTitle()
		{
			Title = Language.WatchTower_Dialog.LocationNotCaptured;
		}

		protected override string GetIcon()
		{
			// Food through Gold each map to their own sprite, GoldEvent shares the gold sprite,
			// and any other type gets an empty name.
			switch (ConverLocationType(WorldLocationData.Data.Type))
			{
				case LocationType.Food:
					return "food_icon";
				case LocationType.Iron:
					return "metal_icon";
				case LocationType.Silver:
					return "silver_icon";
				case LocationType.Stone:
					return "stone_icon";
				case LocationType.Wood:
					return "wood_icon";
				case LocationType.Gold:
					return "gold_icon";
				case LocationType.GoldEvent:
					return "gold_icon";
				default:
					return string.Empty;
			}
		}
	}
}

public class SentinelItemContentConst
{
	public const int ControlWidth = 750;
	public const int ControlHeight = 200;
}
