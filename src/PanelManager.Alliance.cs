/*
 * Opens alliance, march, reinforcement, resource-sending and contact panels. Each method packs its
 * arguments into a PanelData under string keys and opens the panel, either with Open<T> or with
 * Instance.OpenPanel and a type resolved from IoCSetup. March, assault, reinforcement and enemy
 * panels start from CityData for the player's current city. Rule, leadership and contact dialogs
 * start from an empty PanelData. The key strings are the contract with each panel, so renaming one
 * here needs the same change where the panel reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public partial class PanelManager
{

	public static void OpenMarchDetails(Data.MarchBaseData march)
	{
		// The march details are opened for the current city, not for the city the march belongs
		// to.
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("march", march);
		Open<CommandCenterMarchDetailPanel>(data);
	}

	public static void OpenCancelMarchDialog(Data.MarchData march)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("march", march);
		Open<MarchCancelDialog>(data);
	}

	public static void OpenAssaultInfo(AssaultData assault = null)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		// The key is written even when no assault is given, so the panel finds it holding null.
		data.Set("assaultData", assault);
		Open<AssaultDetailsPanel>(data);
	}

	public static void OpenEmbassyReinforceDetails(Data.ReinforceData reinforce, bool showHero, bool isWonderPanel, bool withTop)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("reinforce", reinforce);
		data.Set("showHero", showHero);
		data.Set("isWonderPanel", isWonderPanel);
		data.Set("withTop", withTop);
		// All four flags are always stored, including those that are false.
		Open<EmbassyReinforceDetailPanel>(data);
	}

	public static void OpenSendResourcePanel(Data.AllianceMemberData member, int cityId)
	{
		// A clan member is wrapped as a recipient so both overloads share the path below.
		OpenSendResourcePanel(new ResourceRecipientData(member), cityId);
	}

	public static void OpenSendResourcePanel(ResourceRecipientData recipient, int cityId)
	{
		var data = CityData(cityId);
		// The key comes from the panel's own constant rather than a literal.
		data.Set(SendResourcesPanel.RecipientKey, recipient);
		Open<SendResourcesPanel>(data);
	}

	public static void ShowEnemyPlayerPanel(Data.UserStatistic user, EnemyPlayerPanel.EnemyPlayerPanelTab tab)
	{
		var data = CityData(CoreBase.Game.User.CurrentCityId);
		data.Set("user", user);
		data.Set("activeTab", tab);
		Open<EnemyPlayerPanel>(data);
	}

	public static void OpenAllianceRulesPanel(AllianceRulesPanel.Mode mode)
	{
		var data = new PanelData();
		// The rules panel gets no city data, only its mode.
		data.Set("mode", mode);
		Open<AllianceRulesPanel>(data);
	}

	public static void OpenAllianceAddRulePanel(int position)
	{
		var data = new PanelData();
		// Adding a rule stores only a position, while changing one stores only the rule, so the
		// shared panel gets exactly one of the two keys.
		data.Set(AllianceChangeRulePanel.POSITION_KEY, position);
		Open<AllianceChangeRulePanel>(data);
	}

	public static void OpenAllianceChangeRulePanel(Data.AllianceRuleData rule)
	{
		var data = new PanelData();
		data.Set(AllianceChangeRulePanel.RULE_KEY, rule);
		Open<AllianceChangeRulePanel>(data);
	}

	public static void OpenChangeLeaderPanel(bool leaveAlliance)
	{
		var data = new PanelData();
		data.Set("leaveAlliance", leaveAlliance);
		Open<AllianceGiveLeadershipPanel>(data);
	}

	public static void OpenUserInfoDialog(Data.ContactData contact)
	{
		var data = new PanelData();
		data.Set("user", contact);
		// Both overloads store under "user", and "type" tells the dialog whether that entry holds
		// a contact or a blacklisted user.
		data.Set("type", UserInfoDialogType.Contact);
		Instance.OpenPanel(IoCSetup.ResolveType<UserInfoDialog>(), data);
	}

	public static void OpenUserInfoDialog(Data.BlacklistUserData user)
	{
		var data = new PanelData();
		data.Set("user", user);
		data.Set("type", UserInfoDialogType.Blacklist);
		Instance.OpenPanel(IoCSetup.ResolveType<UserInfoDialog>(), data);
	}

	public static void OpenAddBlacklistUserDialog(Data.UserData user)
	{
		var data = new PanelData();
		data.Set("user", user);
		Instance.OpenPanel(IoCSetup.ResolveType<AddBlacklistUserDialog>(), data);
	}

	public static void OpenAddUserContactDialog(Data.UserData user)
	{
		var data = new PanelData();
		data.Set("user", user);
		Open<AddContactDialog>(data);
	}

	public static void OpenBlackList()
	{
		// The blacklist opens with no data.
		Open<BlackListPanel>();
	}
}
