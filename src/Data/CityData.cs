/*
 * Holds one city's client-side state: buildings, units, marches, resources and location
 * dictionaries keyed by string or server enum ids, plus population counters, hero and skin.
 * GetSkinAndLevel loads the city skin in a callback chain. It loads the main skin config, builds a
 * CitySkin on a worker job, then loads and applies the config for the castle's current level if it
 * is missing. Only then does it invoke the caller's callback. Castle is looked up lazily and is
 * required for the chain to start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
	public class CityData
	{
		private BuildingData _castle;

		public readonly Dictionary<string, BuildingData> Buildings = new Dictionary<string, BuildingData>(20);
		public readonly Dictionary<string, BuildingData> BuildingsQueue = new Dictionary<string, BuildingData>(2);
		public readonly Dictionary<string, BuildingData> DestroyQueue = new Dictionary<string, BuildingData>(2);
		
		public readonly Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, UnitData> Units = new Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, UnitData>(20);
		public readonly Dictionary<string, UnitData> UnitsQueue = new Dictionary<string, UnitData>(2);
		public readonly Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, UnitData> HidedUnits = new Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, UnitData>(20);
		
		public readonly Dictionary<string, LocationData> Locations = new Dictionary<string, LocationData>();

		public readonly Dictionary<Braredex.Vikings.Server.API.Dictionary.ResourceType, CityResourceData> Resources = new Dictionary<Braredex.Vikings.Server.API.Dictionary.ResourceType, CityResourceData>();

		public readonly Dictionary<string, AssaultData> Assault = new Dictionary<string, AssaultData>();
		public readonly Dictionary<string, MarchData> March = new Dictionary<string, MarchData>();
		public readonly Dictionary<string, ReinforceData> ReinforceMarch = new Dictionary<string, ReinforceData>();
		public readonly Dictionary<string, ReinforceData> DefenceMarch = new Dictionary<string, ReinforceData>();

		public readonly Dictionary<string, ForeignMarchData> ForeignMarch = new Dictionary<string, ForeignMarchData>();

		public int Id { get; private set; }
		public Braredex.Vikings.Server.API.Dictionary.CityType Type { get; private set; }
		public string Name { get; set; }
		public Point Point { get; set; }
		public CityPhantomData CityPhantom { get; set; }
		
		/// <summary>
		/// Derived from the point's Z coordinate, so it changes whenever Point is reassigned.
		/// </summary>
		public int KingdomId { get { return Point.Z; } }

		public int Population { get; set; }
		public int Idle { get; set; }
		public int Workers { get; set; }
		public int Upkeep { get; set; }
		public int Builders { get; set; }

		public int SkinId { get; set; }
		public Data.CityBoostSkinData BoostSkin { get; set; }
		public CitySkin Skin { get; private set; }
		public HeroData Hero { get; set; }

		public int MaxArmors { get; set; }

		/// <summary>
		/// New cities always start as Player type with a default Point, so KingdomId is readable
		/// immediately.
		/// </summary>
		public CityData(int id)
		{
			Id = id;
			Type = Braredex.Vikings.Server.API.Dictionary.CityType.Player;
			Point = new Point();
		}

		/// <summary>
		/// The lookup result is cached only when non-null; a missing castle is queried again on
		/// every access.
		/// </summary>
		public BuildingData Castle { get { return _castle ?? (_castle = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Castle, Id)); } }
		
		/// <summary>
		/// Returns without calling back when there is no castle. Once a skin exists, only the level
		/// step runs.
		/// </summary>
		public void GetSkinAndLevel(Action callback)
		{
			var castle = Castle;
			if(castle == null)
			{
				return;
			}

			if(Skin != null)
			{
				CitySkinCreateCallback(callback);
			}
			else
			{
				const string cityPath = "city/map/s.unity3d";
				Bundles.Configs.Load(new LoadWaiter<TextAsset>
				{
					Preload = false,
					sender = this,
					Callback = config =>
					{
						// When the config is null or the game dictionary is not ready, nothing
						// further happens and the callback is never invoked.
						if(config != null && CoreBase.Game.Dictionary != null)
						{
							// The text is read before the asset is released on the next line.
							CitySkinLoadCallback(config.text, callback);
							Bundles.Configs.UnloadAsset(cityPath, UnloadType.NormalSkipUnload);
						}
					}
				}, cityPath);
			}
		}

		private void CitySkinLoadCallback(string config, Action callback)
		{
			// An empty config logs an error and ends the chain without calling back.
			if(string.IsNullOrEmpty(config))
			{
				CoreBase.LogError("Failed to find city skin main json: id={0}", Id);
			}
			else
			{
				// CitySkin is built on a worker job; the level step runs only after the job
				// completes.
				ThreadHelper.WaitJob(() => Skin = new CitySkin(Id, config), () => CitySkinCreateCallback(callback));
			}
		}

		private void CitySkinCreateCallback(Action callback)
		{
			// Skips loading when the castle's level is already in the skin and calls back
			// directly.
			if(Skin.IsLevelLoaded(Castle.Level))
			{
				if(callback != null)
				{
					callback();
				}
			}
			else
			{
				// The level is zero-padded to two digits, e.g. level 7 gives
				// "city/map/s_07.unity3d" and level 12 gives "city/map/s_12.unity3d".
				var cityBundlePath = string.Format("city/map/s_{0:00}.unity3d", Castle.Level);
				Bundles.Configs.Load(new LoadWaiter<TextAsset>
				{
					Preload = false,
					sender = this,
					Callback = config =>
					{
						if(config != null && CoreBase.Game.Dictionary != null)
						{
							CitySkinLoadLevelCallback(config.text, callback);
							Bundles.Configs.UnloadAsset(cityBundlePath, UnloadType.NormalSkipUnload);
						}
					}
				}, cityBundlePath);
			}
		}

		private void CitySkinLoadLevelCallback(string config, Action callback)
		{
			if(string.IsNullOrEmpty(config))
			{
				CoreBase.LogError("Failed to find city skin level json: id={0}, level={1}", Id, Castle.Level);
			}
			else
			{
				// The level is captured before the job starts, so the job loads the level that was
				// current when it was scheduled.
				var level = Castle.Level;
				ThreadHelper.WaitJob(() => Skin.LoadLevel(level, config), callback);
			}
		}
	}
}
