/*
 * Builds a research definition from one JSON node. A flag chooses whether the numeric
 * "researchType" is stored as AllianceResearchType or as Type; the enum that is not chosen keeps
 * its default. The flag also chooses whether icons come from "fractionIcons" or "fractionSkins",
 * keyed by the id that Dictionary.GetFraction returns. Each entry of "levels" becomes a
 * ResearchLevel stored by its Id, and MaxLevel records the largest Id seen.
 */
using System;
using System.Collections.Generic;
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	public class Research
	{
		public Research(JSONNode node)
			: this(node, false)
		{
		}

		public Research(JSONNode node, bool isAllianceResearch)
		{
			if (isAllianceResearch)
			{
				AllianceResearchType = (AllianceResearchType)node["researchType"].AsInt;
			}
			else
				Type = (ResearchType)node["researchType"].AsInt;
			Enabled = node["enabled"].AsBool;
			Name = node["name"].Value;
			IsAllianceResearch = isAllianceResearch;
			JSONArray array = node[isAllianceResearch ? "fractionIcons" : "fractionSkins"].AsArray;
			foreach (JSONNode arrayIcon in array)
			{
				// If two entries resolve to the same fraction id, the later icon overwrites the
				// earlier one.
				Icons[Dictionary.GetFraction(arrayIcon)] = arrayIcon["icon"].Value;
			}
			Class = (ResearchClass)node["researchClass"].AsInt;

			var arrayLevels = node["levels"].AsArray;
			for (int i = 0, iMax = arrayLevels.Count; i < iMax; ++i)
			{
				ResearchLevel level = new ResearchLevel(arrayLevels[i]);
				// MaxLevel is the highest Id, not the number of levels. For example, Ids 1, 2 and
				// 5 give three entries and MaxLevel 5, and an empty array leaves MaxLevel at 0. A
				// repeated Id replaces the earlier level.
				Levels[level.Id] = level;
				MaxLevel = Math.Max(MaxLevel, level.Id);
			}
		}
		public readonly Dictionary<int, ResearchLevel> Levels = new Dictionary<int, ResearchLevel>();
		public Dictionary<int, string> Icons = new Dictionary<int, string>();

		public ResearchType Type { get; private set; }
		public bool Enabled { get; private set; }
		public string Name { get; private set; }
		public ResearchClass Class { get; private set; }
		public int MaxLevel { get; private set; }
		public bool IsAllianceResearch { get; private set; }
		public AllianceResearchType AllianceResearchType { get; private set; }
	}

	public class ResearchLevel : Level
	{
		public ResearchLevel(JSONNode data)
			: base(data)
		{
			// The base Level constructor parses the shared fields first, and only "value" is read
			// here.
			Value = data["value"].AsDouble;
		}

		public double Value { get; private set; }
	}
}
