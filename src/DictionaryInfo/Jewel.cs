/*
 * Parses jewels, their slot amounts per material class, and their boosts from dictionary JSON
 * whose fields sit under a v node. A Jewel groups its boosts by material class and indexes its
 * levels by level id. Each level builds its own prices and obtain conditions through JewelLevel,
 * and the per-level lookups read from that index. The display name is fetched from the language
 * table on first use and then cached.
 */
using Braredex.Vikings.Server.API.Dictionary;
namespace DictionaryInfo
{
    using System.Collections.Generic;

    using SimpleJson;

    public class Jewel
    {
        private string _name;

        public readonly Dictionary<int, JewelLevel> JewelLevels = new Dictionary<int, JewelLevel>();

        public readonly Dictionary<MaterialClassType, List<JewelBoost>> JewelsBoosts = new Dictionary<MaterialClassType, List<JewelBoost>>();

        public Jewel(JSONNode data)
        {
            this.Id = data["v"]["_id"].AsInt;
            this.Icon = (string)data["v"]["icon"];
            var boosts = data["v"]["boosts"].AsArray;
            for (int i = 0; i < boosts.Count; i++)
            {
                var boostsData = boosts[i];
                var newBoost = new JewelBoost(boostsData);
                if (!this.JewelsBoosts.ContainsKey(newBoost.ClassType))
                {
                    this.JewelsBoosts.Add(newBoost.ClassType, new List<JewelBoost>());
                }

                this.JewelsBoosts[newBoost.ClassType].Add(newBoost);
            }

            var levels = data["v"]["levels"].AsArray;
            for (int i = 0; i < levels.Count; i++)
            {
                // Each levels entry is itself indexed, and its second element holds the level
                // data.
                var levelsData = levels[i][1];
                var newLevel = new JewelLevel(levelsData);
                // When two entries share an _id, the first one is kept. The later JewelLevel is
                // still constructed but then dropped.
                if (!this.JewelLevels.ContainsKey(levelsData["_id"].AsInt))
                {
                    this.JewelLevels[levelsData["_id"].AsInt] = newLevel;
                }
            }
        }

        public int Id { get; private set; }

        public string Name
        {
            get
            {
                // The lookup repeats on every call while it yields null or empty, so only a
                // non-empty name is cached.
                if (string.IsNullOrEmpty(this._name))
                {
                    this._name = (string)Language.Jewellery_Dialog.StoneName[this.Id];
                }

                return this._name;
            }
        }

        public float Time { get; private set; }

        public string Icon { get; private set; }

        public Obtains Obtains { get; private set; }

        public string GetIconByLevel(int level)
        {
            // An unknown level throws KeyNotFoundException from the dictionary indexer. A null or
            // empty icon comes back as string.Empty.
            return string.IsNullOrEmpty(this.JewelLevels[level].Icon) ? string.Empty : this.JewelLevels[level].Icon;
        }

        public Obtains GetObtainsByLevel(int level)
        {
            return this.JewelLevels[level].Obtains;
        }
    }

    /// <summary>
    /// Slot counts for stones and runes for one material class. The class comes from the k field
    /// and the counts sit under v.
    /// </summary>
    public class JewelAmount
    {
        public JewelAmount(JSONNode data)
        {
            this.StoneSlotCount = data["v"]["stoneSlotCount"].AsInt;
            this.RuneSlotCount = data["v"]["runeSlotCount"].AsInt;
            this.ClassType = (MaterialClassType)data["k"].AsInt;
        }

        public int StoneSlotCount { get; private set; }

        public int RuneSlotCount { get; private set; }

        public MaterialClassType ClassType { get; private set; }
    }
}

/// <summary>
/// Declared outside the namespace. One boost carries the character type read from _id, a float
/// value, and the material class that Jewel groups it by.
/// </summary>
public class JewelBoost
{
    public JewelBoost(SimpleJson.JSONNode data)
    {
        this.Type = (Braredex.Vikings.Server.API.Dictionary.CharacterType)data["_id"].AsInt;
        this.Value = data["value"].AsFloat;
        this.ClassType = (MaterialClassType)data["classType"].AsInt;
    }

    public Braredex.Vikings.Server.API.Dictionary.CharacterType Type { get; private set; }

    public float Value { get; private set; }

    public MaterialClassType ClassType { get; private set; }
}
