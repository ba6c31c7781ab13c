/*
 * Holds one unit definition built entirely in its constructor from a JSON node. It stores enum
 * identifiers, float combat stats, separately stored client display stats, per-fraction art
 * strings and two Obtains lists. Name is the only value not read from JSON: DataHelper.GetUnitName
 * resolves it on first access, and the result is cached in _name.
 */
using System.Collections.Generic;

using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	public class Unit
	{
		/// <summary>
		/// Art strings for a single fraction, stored in Fractions under the id that
		/// Dictionary.GetFraction returns.
		/// </summary>
		public class Fraction
		{
			public string Icon;
			public string LargeIcon;
			public string Skin;
		}

		public Unit(JSONNode data)
		{
			Id = (UnitId)data["unitId"].AsInt;
			Class = (UnitClass)data["unitClass"].AsInt;
			Type = (UnitType)data["unitType"].AsInt;
			Accessory = (UnitAccessory)data["accessory"].AsInt;
			Tier = (UnitTier)data["tier"].AsInt;
			SortId = data["sortId"].AsInt;
			CityType = (CityType)data["cityType"].AsInt;
			UpkeepResourceType = (ResourceType)data["upkeepResourceType"].AsInt;

			Upkeep = data["upkeep"].AsFloat;
			Attack = data["attack"].AsFloat;
			Health = data["health"].AsFloat;
			Defence = data["defence"].AsFloat;
			Capacity = data["capacity"].AsFloat;
			Speed = data["speed"].AsFloat;

			// The client display stats are read from their own keys, apart from the float stats.
			// Attack, health and defence are ints and speed is a float. DefenceClient reads
			// "defenseClient", spelled differently from the "defence" key above.
			AttackClient = data["attackClient"].AsInt;
			HealthClient = data["healthClient"].AsInt;
			DefenceClient = data["defenseClient"].AsInt;
			SpeedClient = data["speedClient"].AsFloat;

			JSONArray array = data["fractionSkins"].AsArray;
			foreach (JSONNode arrayValue in array)
			{
				// A repeated fraction id overwrites the earlier entry.
				Fractions[Dictionary.GetFraction(arrayValue)] = new Fraction
				{
					Icon = arrayValue["icon"].Value,
					LargeIcon = arrayValue["largeIcon"].Value,
					Skin = arrayValue["skin"].Value
				};
			}

			Enabled = data["enabled"].AsBool;

			Xp = data["xp"].AsInt;
			Power = data["power"].AsInt;

			// Both lists are parsed from the same node under different keys. Here Obtains names
			// the type, so Parse is the static method, not a call on the property.
			Obtains = Obtains.Parse(data, "obtainsContainer");
			LazaretCosts = Obtains.Parse(data, "lazaretCosts");
		}

		private string _name;
		public UnitId Id { get; private set; }
		public string Name
		{
			get
			{
				// A null or empty result is not cached, so the lookup is repeated on every read
				// until it returns text.
				if (string.IsNullOrEmpty(_name))
				{
					_name = DataHelper.GetUnitName(this);
				}
				return _name;
			}
		}
		public UnitClass Class { get; private set; }
		public UnitType Type { get; private set; }
		public UnitAccessory Accessory { get; private set; }
		public UnitTier Tier { get; private set; }
		public int SortId { get; private set; }
		public CityType CityType { get; private set; }
		public ResourceType UpkeepResourceType { get; private set; }
		public float Upkeep { get; private set; }
		public float Attack { get; private set; }
		public int AttackClient { get; private set; }
		public float Health { get; private set; }
		public int HealthClient { get; private set; }
		public float Defence { get; private set; }
		public int DefenceClient { get; private set; }
		public float Capacity { get; private set; }
		public float Speed { get; private set; }
		public float SpeedClient { get; private set; }
		public bool Enabled { get; private set; }
		public int Xp { get; private set; }
		public int Power { get; private set; }
		public Obtains Obtains { get; private set; }
		public Obtains LazaretCosts { get; private set; }
		/// <summary>
		/// Only the reference is readonly; callers can still add or remove entries.
		/// </summary>
		public readonly Dictionary<int, Fraction> Fractions = new Dictionary<int, Fraction>();
	}
}
