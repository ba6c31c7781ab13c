/*
 * Subclasses the shared report-mail reinforcement entry and overrides its max-level text, so the
 * level label shows the hero level table's size and the XP field shows the maximum label.
 */
using System.Collections.Generic;
using DictionaryInfo;
using UnityEngine;

namespace Veltelix
{
    public class ReportMailUserReinforce : global::ReportMailUserReinforce
    {
        public ReportMailUserReinforce(Data.BattlePartyData data, bool receiver, string prefabName = "UserReinforce") : base(data, receiver, prefabName)
        {
        }
        protected override void SetMaxLevelText()
        {
            var levels = CoreBase.Game.Dictionary.HeroLevels;
            // The level is the count of HeroLevels entries; for example, 50 entries gives the
            // level label followed by 50.
            LevelCenter = Language.ReportsMoreDetailed_Dialogs.Level + levels.Count;
            LevelSecond = string.Empty;
            LevelFirst = string.Empty;
            Xp = Language.Common.Maximum;
            // Both scroll values are set to 1 alongside the cleared first and second level texts.
            ScrollValueFirst = 1f;
            ScrollValueSecond = 1f;
        }
    }
}
