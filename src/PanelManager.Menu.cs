/*
 * Opens the main menu and the panels reached from it: settings, news, mail, help, social links,
 * promo codes, quests, tasks, bonuses, events and ratings. Panels tied to a city get CityData for
 * the current city, while the rest open with no data or with a small PanelData. The rating dialogs
 * get the active choice and a callback, stored under "active" and "action". Some entry points
 * share a panel.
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

	public static void ShowMainMenu()
	{
		Open<MainMenuPanel>(CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void ShowSettings()
	{
		Open<SettingsPanel>();
	}

	public static void OpenNews()
	{
		// The news panel opens with no data.
		Open<NewsPanel>();
	}

	public static void OpenMails()
	{
		Open<MailPanel>(CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void OpenAboutGame()
	{
		Open<AboutGamePanel>();
	}

	public static void OpenHelpDialog()
	{
		Open<HelpPanel>();
	}

	public static void OpenHowToPlayDialog()
	{
		// This opens the same panel as OpenHelpDialog.
		Open<HelpPanel>();
	}

	public static void OpenGoogleSignIn()
	{
		Open<GoogleSignInPanel>();
	}

	public static void OpenAchievementUnlocked(string achievement, int steps)
	{
		var data = new PanelData();
		data.Set("achievement", achievement);
		data.Set("steps", steps);
		Open<AchievementUnlockedDialog>(data);
	}

	public static void OpenSocialPanel()
	{
		Open<Social.SocialPanel>();
	}

	public static void OpenSaveSocialPanel()
	{
		Open<Social.LinkPanel>();
	}

	public static void OpenRestoreSocialPanel()
	{
		Open<Social.RestorePanel>();
	}

	public static void OpenPromocodePanel()
	{
		Open<PromocodePanel>();
	}

	public static void OpenPromoReward()
	{
		Open<PromocodeRewardPanel>();
	}

	public static void OpenQuestList()
	{
		Open<QuestListPanel>(CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void OpenTasksPanel()
	{
		Open<TasksPanel>(CityData(CoreBase.Game.User.CurrentCityId));
	}

	public static void OpenDailyBonusPanel()
	{
		// The daily bonus is shown by the chest panel.
		Open<ChestPanel>();
	}

	public static void OpenDailyLoginBonusPanel()
	{
		Open<DailyLoginBonusPanel>();
	}

	public static void OpenEventsListPanel()
	{
		// Events open in the competitions list.
		Open<CompetitionsListPanel>();
	}

	public static void OpenEventInfoPanel(int timerId, int tabIndex = 0)
	{
		var data = new PanelData();
		data.Set("timerId", timerId);
		// The tab is always stored and defaults to 0, the first tab.
		data.Set("tabIndex", tabIndex);
		Open<CompetitionInfoPanel>(data);
	}

	public static void ShowRatings(int tabIndex = 0)
	{
		var data = new PanelData();
		data.Set("tabIndex", tabIndex);
		Open<RatingsPanel>(data);
	}

	public static void ShowRatingPeriodDialog(RatingPeriodType active, Action<RatingPeriodType> action)
	{
		var data = new PanelData();
		data.Set("active", active);
		// The dialog receives the current period and the callback that takes the chosen one.
		data.Set("action", action);
		Open<Gui.Ratings.RatingPeriodDialog>(data);
	}

	public static void ShowRatingTypeDialog(RatingType active, Action<RatingType> action)
	{
		var data = new PanelData();
		data.Set("active", active);
		data.Set("action", action);
		Open<Gui.Ratings.RatingTypeDialog>(data);
	}

	public static void ShowRateUsDialog(int reason)
	{
		var data = new PanelData();
		// The reason number is stored under the content's own key.
		data.Set(RateUsContent.ReasonKey, reason);
		Open<RateUsDialog>(data);
	}

	public static void LetGetAcquainted()
	{
		Open<LetGetAcquaintedDialog>();
	}
}
