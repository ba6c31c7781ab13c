/*
 * Fills a scroll control with the blocks of a report mail. ShowMailReport clears the scroll first,
 * then picks the blocks by mail type and adds them in the order shown. Battles go to
 * ShowBattleReport, where spy and resource-collection battles get only a few blocks. Full battles
 * and monster reports end with AddDetails, which appends a details toggle and its details and
 * returns both to the caller. All other types return null.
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

	/// <summary>The blocks ShowMailReport built: the details toggle and the details it shows.</summary>
	public class MailReportResult
	{
		/// <summary>
		/// These are the blocks AddDetails has just added to the scroll, returned so the caller can
		/// reach them.
		/// </summary>
		public ReportMailDetails DetailsSwitcher;
		public ReportMailDetailsInformation Details;
	}

	/// <summary>
	/// Fills the scroll with the blocks of a report. A battle or monster report gets a details
	/// toggle and its details, returned to the caller; the others return null.
	/// </summary>
	public static MailReportResult ShowMailReport(DynamicControl scroll, Data.ReportMailData mail)
	{
		// The scroll is cleared before the null check, so a null mail leaves it empty and returns
		// null.
		scroll.CleanChilds();
		if (mail == null) return null;
		switch (mail.Type)
		{
			case MailType.Battle:
				return ShowBattleReport(scroll, mail);
			case MailType.Monster:
				scroll.AddChild(new ReportMailImage());
				scroll.AddChild(new ReportMailShortInfo());
				scroll.AddChild(new ReportHeroMonsterAttack(true));
				scroll.AddChild(new ReportMonsterInfoBlock(false));
				scroll.AddChild(new ReportMailMonsterPresents());
				return AddDetails(scroll, mail);
			case MailType.ReinforceAction:
				scroll.AddChild(new ReportMailShortInfo());
				// The reinforcement block gets the sender and whether the reinforcement was sent
				// for relocation.
				scroll.AddChild(IoCSetup.Resolve<ReportMailUserReinforce>(mail.Reinforce.Sender, mail.Reinforce.Direction == ReinforceDirection.ToRelocation));
				return null;
			case MailType.ResourceCollection:
				scroll.AddChild(new ReportMailShortInfo());
				scroll.AddChild(new ReportMailResourceGain());
				return null;
			default:
				scroll.AddChild(new ReportMailShortInfo());
				return null;
		}
	}

	private static MailReportResult ShowBattleReport(DynamicControl scroll, Data.ReportMailData mail)
	{
		var battle = mail.Battle;
		// Only a Win counts as a victory; every other result is treated as a loss.
		var victory = battle.ResultType == BattleResultType.Win;
		scroll.AddChild(new ReportMailImage());
		scroll.AddChild(new ReportMailShortInfo());
		// Both spy kinds stop after the spy units block, with no details.
		if (battle.Type == BattleMailType.Spy || battle.Type == BattleMailType.SpyDefender)
		{
			scroll.AddChild(new ReportMailSpyUnitsInfoBlock(false, 3));
			return null;
		}
		if (battle.Type == BattleMailType.ResourceCollection)
		{
			scroll.AddChild(new ReportMailResourceGain());
			return null;
		}
		scroll.AddChild(new ReportMailResourceGain());
		scroll.AddChild(new ReportMailUserHero(true, victory));
		scroll.AddChild(new ReportMailUserUnitsBlock(true));
		// The two hero blocks get opposite result flags: on a win the first gets true and the
		// second false.
		scroll.AddChild(new ReportMailUserHero(false, !victory));
		scroll.AddChild(new ReportMailUserUnitsBlock(false));
		return AddDetails(scroll, mail);
	}

	private static MailReportResult AddDetails(DynamicControl scroll, Data.ReportMailData mail)
	{
		// The details are built from the whole mail, and the toggle always starts with true.
		var result = new MailReportResult
		{
			DetailsSwitcher = new ReportMailDetails(true),
			Details = new ReportMailDetailsInformation(mail)
		};
		scroll.AddChild(result.DetailsSwitcher);
		scroll.AddChild(result.Details);
		return result;
	}
}
