/*
 * Builds the convoy detail screen as four stacked groups: overall convoy counts, resources sent as
 * help, resources received as help, and the stronghold market's bonuses. FillStatistics lets the
 * base class run first and then appends the groups in that fixed order, so the on-screen order
 * follows the call order. UserCityStatisticHelper supplies the figures and rows, and this class
 * chooses which statistic types to show and how to format them. A bottom spacer, a visibility
 * check and a scroll update finish the layout.
 */
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CaravanDetailStatistics : StatisticDetails<UserCityStatisticHelper> {
	public CaravanDetailStatistics() {
	}

	/// <summary>
	/// CheckVisibility and Scroll.Update run only after every group and the trailing spacer are
	/// added, so the layout is computed over the complete content.
	/// </summary>
	public override void FillStatistics(UserCityStatisticHelper helper) {
		base.FillStatistics(helper);

		CreateCommonStatistics(helper);
		CreateProvidedHelpStatistics(helper);
		CreateRequestHelpStatistics(helper);
		CreateCaravansStatistics(helper);

		Scroll.AddChild(new VBorderSpacingControl(3));

		CheckVisibility();
		Scroll.Update();
	}

	public override string GetCaption() {
		return Language.NewStrongholdStatistics.Convoys;
	}

	private void CreateCommonStatistics(UserCityStatisticHelper helper) {
		var groupHead = CreateGroup();

		var totalSent = helper.GetStatisticValue(StatisticType.TotalSentHelpCount);
		var totalRecv = helper.GetStatisticValue(StatisticType.TotalReceivedHelpCount);
		// The head shows sent plus received; for example, 6 sent and 3 received gives a head value
		// of 9 above the two separate rows.
		StatisticItemHelper.CreateHead(groupHead, Language.NewStrongholdStatistics.TotalNumberConvoys, totalSent + totalRecv, ValueInfo.SimplePositive);
		StatisticItemHelper.CreateValue(groupHead, Language.Stronghold_Statistics_HelpByResources_Screen.SentToOtherPlayers, totalSent, ValueInfo.SimplePositive, null);
		StatisticItemHelper.CreateValue(groupHead, Language.Stronghold_Statistics_HelpByResources_Screen.ReceivedFromOtherPlayers, totalRecv, ValueInfo.SimplePositive, null);

		// The ratio row appears only when both counts are nonzero, which also keeps the division
		// away from zero; with 6 sent and 3 received it divides 6 by 3 and shows 2 as a decimal.
		if (!Mathf.Approximately((float)totalSent, 0) && !Mathf.Approximately((float)totalRecv, 0)) {
			StatisticItemHelper.CreateValue(groupHead,
				Language.Stronghold_Statistics_HelpByResources_Screen.RatioOfRequestedProvidedHelp,
				totalSent / totalRecv,
				ValueInfo.DecimalPositive);
		}
	}

	private void CreateProvidedHelpStatistics(UserCityStatisticHelper helper) {
		var group = CreateGroup();

		// The head starts at 0 as a placeholder, because the real total is known only after all
		// resource rows are added.
		var head = StatisticItemHelper.CreateHead(group, Language.Stronghold_Statistics_HelpByResources_Screen.ProvidedHelpToClan, 0);
		// The running total is passed through the calls: the first call starts it, and each later
		// call receives the previous result and returns the new one.
		var totalValue = helper.StatisticValue(StatisticType.TotalSendHelpFood, group, Language.Stronghold_Statistics_HelpByResources_Screen.Food, ValueInfo.SimplePositive);
		totalValue = helper.StatisticValue(StatisticType.TotalSendHelpWood, group, Language.Stronghold_Statistics_HelpByResources_Screen.Wood, ValueInfo.SimplePositive, totalValue);
		totalValue = helper.StatisticValue(StatisticType.TotalSendHelpIron, group, Language.Stronghold_Statistics_HelpByResources_Screen.Metal, ValueInfo.SimplePositive, totalValue);
		totalValue = helper.StatisticValue(StatisticType.TotalSendHelpStone, group, Language.Stronghold_Statistics_HelpByResources_Screen.Stone, ValueInfo.SimplePositive, totalValue);
		totalValue = helper.StatisticValue(StatisticType.TotalSendHelpSilver, group, Language.Stronghold_Statistics_HelpByResources_Screen.Silver, ValueInfo.SimplePositive, totalValue);
		// Overwrites the placeholder with the accumulated total, formatted like the resource rows.
		head.Value = StatisticItemHelper.FormatValue(totalValue, ValueInfo.SimplePositive);
	}

	/// <summary>
	/// Mirrors the provided-help group but reads the received-help statistic types for the same
	/// five resources.
	/// </summary>
	private void CreateRequestHelpStatistics(UserCityStatisticHelper helper) {
		var group = CreateGroup();
		var groupHead = StatisticItemHelper.CreateHead(group, Language.Stronghold_Statistics_HelpByResources_Screen.RequestedHelpOfClan, 0);
		var totalValue = helper.StatisticValue(StatisticType.TotalReceivedHelpFood, group, Language.Stronghold_Statistics_HelpByResources_Screen.Food, ValueInfo.SimplePositive);
		totalValue = helper.StatisticValue(StatisticType.TotalReceivedHelpWood, group, Language.Stronghold_Statistics_HelpByResources_Screen.Wood, ValueInfo.SimplePositive, totalValue);
		totalValue = helper.StatisticValue(StatisticType.TotalReceivedHelpIron, group, Language.Stronghold_Statistics_HelpByResources_Screen.Metal, ValueInfo.SimplePositive, totalValue);
		totalValue = helper.StatisticValue(StatisticType.TotalReceivedHelpStone, group, Language.Stronghold_Statistics_HelpByResources_Screen.Stone, ValueInfo.SimplePositive, totalValue);
		totalValue = helper.StatisticValue(StatisticType.TotalReceivedHelpSilver, group, Language.Stronghold_Statistics_HelpByResources_Screen.Silver, ValueInfo.SimplePositive, totalValue);
		groupHead.Value = StatisticItemHelper.FormatValue(totalValue, ValueInfo.SimplePositive);
	}

	private void CreateCaravansStatistics(UserCityStatisticHelper helper) {
		var group = CreateGroup();

		// The caption takes the market's name from the stronghold building info at level 0 and
		// inserts it into the localized buildParams pattern.
		StatisticItemHelper.CreateHead(group,
			string.Format(
				Language.NewStrongholdStatistics.buildParams,
				DataHelper.GetBuildingName(DataHelper.GetBuildingInfo(DictionaryInfo.BuildingType.Market, CityType.Stronghold), 0)), 0);
		// Three market bonus rows, each with its own format: a plain number, a percentage, and a
		// percentage shown with its sign.
		helper.BuildingValue(DictionaryInfo.BuildingType.Market, DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp, group, ValueInfo.SimplePositive, LanguageHelper.GetDescriptionByBuildingBonusType(DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp));
		helper.BuildingValue(DictionaryInfo.BuildingType.Market, DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee, group, ValueInfo.PersentPositive, LanguageHelper.GetDescriptionByBuildingBonusType(DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee));
		helper.BuildingValue(DictionaryInfo.BuildingType.Market, DictionaryInfo.BuildingBonusType.MarchSpeedup, group, ValueInfo.PersentPositiveWithSign, LanguageHelper.GetDescriptionByBuildingBonusType(DictionaryInfo.BuildingBonusType.MarchSpeedup));
	}
}
