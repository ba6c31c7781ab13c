/*
 * Provides the daily login reward dialog's six labels, each a direct Language.listId lookup of one
 * fixed key performed on every read.
 */
using UnityEngine;

public class XRewardForDailyEntranceToGame_Dialog
{
	public string RewardForToday{ get{return Language.listId["id2977"];}}
	public string EnterGameTomorrowAndGet{ get{return Language.listId["id2978"];}}
	public string RewardForDaysInTheGame{ get{return Language.listId["id5806"];}}
	public string EnterGameEveryDayAndGetGiftsForLoyaltyToOdin{ get{return Language.listId["id2975"];}}
	public string VipPoints{ get{return Language.listId["id5803"];}}
	public string Win_Name{ get{return Language.listId["id2974"];}}
}
