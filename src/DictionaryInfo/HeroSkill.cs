/*
 * Parses a hero skill and its levels from JSON, indexing levels by id and tracking the highest id
 * in MaxLevel. Only level 1 receives the skill's obtains container.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
	public class HeroSkill
	{
		public HeroSkill(JSONNode data)
		{
			Id = data["id"].AsInt;
			Type = (HeroSkillsType)data["skillType"].AsInt;
			Category = (HeroSkillCategory)data["Category"].AsInt;
			Icon = data["icon"].Value;
			var levelArray = data["levels"].AsArray;

			// Without a levels array, the skill keeps an empty Levels map and MaxLevel stays 0.
			if(levelArray == null)
				return;

			foreach (JSONNode nodeData in levelArray)
			{
				var level = new HeroLevel(nodeData);
				// Indexer assignment lets a repeated id overwrite the earlier level; ids 1, 2 and
				// 5 give MaxLevel 5.
				Levels[level.Id] = level;
				MaxLevel = Math.Max(MaxLevel, level.Id);

				if (level.Id == 1)
				{
					level.InitObtains(data["obtainsContainer"]);
				}
				else
					level.InitObtains();
			}
		}

		public int Id { get; private set; }

		public HeroSkillsType Type { get; private set; }

		public HeroSkillCategory Category { get; private set; }

		public string Icon { get; private set; }

		public int MaxLevel { get; private set; }

		public Dictionary<int, HeroLevel> Levels = new Dictionary<int, HeroLevel>();

		public override string ToString()
		{
			return "HeroSkill: Id = " + Id + " Type = " + Type + " Icon = " + Icon;
		}
	}

}
