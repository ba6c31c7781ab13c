/*
 * Fills the power tab with one group of four rows: total power and quest power come from the user,
 * while forces and highest power come from the statistics helper.
 */
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;
using Braredex.Vikings.Server.API;

/// <summary>The castle statistics' power tab: the player's power, that of the forces and of the quests, and the highest.</summary>
public class PowerStatisticTab : TownStatisticTab<UserCityStatisticHelper>
{
	public override void FillStatistics(UserCityStatisticHelper helper)
	{
		base.FillStatistics(helper);
		var group = CreateGroup();
		var user = CoreBase.Game.User;
		StatisticItemHelper.CreateValue(group, Language.Stronghold_Statistics_Power_Screen.TotalPower, user.Power, ValueInfo.SimplePositive);
		StatisticItemHelper.CreateValue(group, Language.Stronghold_Statistics_Power_Screen.Forces, helper.GetStatisticValue(StatisticType.ArmyPower), ValueInfo.SimplePositive);
		StatisticItemHelper.CreateValue(group, Language.Stronghold_Statistics_Power_Screen.Quests, user.QuestPower, ValueInfo.SimplePositive);
		// The highest-power row takes its label from the miscellaneous screen's texts.
		StatisticItemHelper.CreateValue(group, Language.Stronghold_Statistics_Miscellaneous_Screen.MaxPower, helper.GetStatisticValue(StatisticType.HighestPower), ValueInfo.SimplePositive);
		// Visibility is checked and the scroll view updated only after all four rows exist.
		CheckVisibility();
		Scroll.Update();
	}
}
