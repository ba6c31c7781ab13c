/*
 * Labels a competition monster with its name in the player's current language, coloured by
 * NameColor.
 */
using UnityEngine;

public class LocationUIMonsterName : LocationUINameBase
{
	public override void Init(Data.LocationData data)
	{
		if(data == null)
		{
			Label.text = string.Empty;
			return;
		}
		_data = data;

		var competitionMonster = CoreBase.Game.CompetitionsManager.GetMonsterInformation(_data.MonsterId, _data.MonsterTimeId);
		// Unknown monster info keeps the old text and skips resizing the background.
		if(competitionMonster == null) return;
		// A missing translation for the current language yields an empty name inside the colour
		// tags.
		Label.text = string.Format("[{0}]{1}[-]", NameColor, competitionMonster.Names.ContainsKey(LanguageInitializer.currentLang) ? competitionMonster.Names[LanguageInitializer.currentLang] : string.Empty);
		InitPositions();
	}
}
