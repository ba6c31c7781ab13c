/*
 * Fills one row of the report mail list. UpdateData sets a coloured caption, a win flag, an icon
 * number and a target line from the mail's type and outcome, and UpdateDateTime formats the date.
 * Victory and ReportIcon are bindable properties that the row's view can read. The related user
 * comes from the mail itself or, failing that, from whichever failure or event payload is present.
 * The row listens for MailOpen and swaps in the full mail when its key matches, without redrawing
 * itself.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API;

public class ReportMailListItem : MailListItem
{
	private Data.UserData _user;
	
	/// <summary>
	/// Backing properties; the public wrappers read and write through GetValue and SetValue so that
	/// bound views see changes.
	/// </summary>
	private readonly Property<bool> _privateVictoryProperty = new Property<bool>();
	private readonly Property<int> _privateReportIconProperty = new Property<int>();

	public ReportMailListItem(Data.ReportMailData mail) : base(mail, "Mail/Report/ListItem")
	{
	}

	public Property<bool> VictoryProperty
	{
		get { return this._privateVictoryProperty; }
	}

	public bool Victory
	{
		get { return this.VictoryProperty.GetValue(); }
		set { this.VictoryProperty.SetValue(value); }
	}

	public Property<int> ReportIconProperty
	{
		get { return this._privateReportIconProperty; }
	}

	public int ReportIcon
	{
		get { return this.ReportIconProperty.GetValue(); }
		set { this.ReportIconProperty.SetValue(value); }
	}

	public Data.ReportMailData ReportMail
	{
		get { return Mail as Data.ReportMailData; }
		set { Mail = value; }
	}

	public override void Clean()
	{
		base.Clean();

		CoreBase.Server.Mail.MailOpen -= MailOpenHandler;
	}

	protected override void UpdateData()
	{
		// This first switch sets Victory and the caption in Nickname; success text goes inside the
		// first colour tag and failure text inside the second, each closed by [-].
		switch (ReportMail.Type)
		{
			case MailType.Battle:
				var battle = ReportMail.Battle;
				// A battle mail with no battle payload leaves the row unchanged, which also skips
				// the user, icon, date and unread updates below.
				if (battle == null) return;
				
				bool result = battle.ResultType == BattleResultType.Win;
				Victory = result;
				
				switch (battle.Type)
				{
					case BattleMailType.Attacker:
						Nickname = result ? "[54661C]" + Language.Mail_Dialog.SuccessfulAttack + "[-]" : "[8C1C00]" + Language.Mail_Dialog.UnsuccessfulAttack + "[-]";
						break;

					case BattleMailType.Defender:
					case BattleMailType.ContestedLairDefender:
						Nickname = result ? "[54661C]" + Language.Mail_Dialog.SuccessfulDefense + "[-]" : "[8C1C00]" + Language.Mail_Dialog.UnsuccessfulDefense + "[-]";
						break;

					case BattleMailType.Spy:
						Nickname = result ? "[54661C]" + Language.Mail_Dialog.SuccessfulEspionage + "[-]" : "[8C1C00]" + Language.Mail_Dialog.UnsuccessfulEspionage + "[-]";
						break;

					case BattleMailType.SpyDefender:
						Nickname = result ? "[54661C]" + Language.Mail_Dialog.YouExposedEspionage + "[-]" : "[8C1C00]" + Language.Mail_Dialog.EnemySuccessfullyConductedEspionage + "[-]";
						break;
					case BattleMailType.Assault:
						Nickname = result ? "[54661C]" + Language.Mail_Dialog.SuccessfulOnslaught + "[-]" : "[8C1C00]" + Language.Mail_Dialog.UnsuccessfulOnslaught + "[-]";
						break;
				}
				break;
			case MailType.ReinforceAction:
				Victory = ReportMail.Reinforce.Direction == ReinforceDirection.ToRelocation;
				Nickname = ReportMail.Reinforce.Direction == ReinforceDirection.ToRelocation ? "[54661C]" + Language.Mail_Dialog.ArrivedReinforcements + "[-]" : "[8C1C00]" + Language.Mail_Dialog.YouHaveBeenLeftByReinforcements + "[-]";
				break;
			case MailType.ResourceCollection:
				if(DataHelper.IsGoldLocation(ReportMail.User.Location.Type) && 
					ReportMail.Loot.Gold == 0 && 
					ReportMail.Loot.MarchCompleted) 
				{
					Victory = false;
					Nickname = "[8C1C00]" + Language.Mail_Dialog.UnsuccessfulGoldHarvest + "[-]";
				}
				else
				{
					Victory = true;
					Nickname = "[54661C]" + Language.Mail_Dialog.SuccessfulCollectionOfResources + "[-]";
				}
				break;
			case MailType.ResourceSupport:
				Victory = true;
				Nickname = "[54661C]" + Language.Mail_Dialog.ResourcesReceived + "[-]";
				break;
			case MailType.Monster:

				// Same damage percent as the dialog caption: rounded up and capped at 100. Zero
				// gives a failure caption and icon 1; otherwise icon 0 and text that depends on
				// whether damage reached the monster's health.
				double damagePer = System.Math.Ceiling(( ReportMail.Monster.Damage / ReportMail.Monster.DictionaryInfo.MaxHealth) * 100) ;

				if (damagePer > 100) {
					damagePer = 100;
				}
				string resultText;
				if (damagePer == 0) {
					resultText = Language.Mail_Dialog.UnsuccessfulAttack;
					Victory = false;
					Nickname = "[8C1C00]" + resultText + "[-]";
					ReportIcon = 1;
				} else {
					Victory = true;
					ReportIcon = 0;

					resultText = (ReportMail.Monster.MonsterHealth - ReportMail.Monster.Damage <= 0) ? 
						Language.InvadersReport_Dialog.InvadersDestroyed : 
						Language.Mail_Dialog.SuccessfulAttack;
					Nickname = "[54661C]" + resultText + "[-]";
				}
				break;
			case MailType.Action:
			case MailType.Battle_Action:
			case MailType.Reinforce_Action:
			case MailType.Thief_Action:
				Victory = false;
				Nickname = "[8C1C00]" + Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted + "[-]";
				break;
			case MailType.Monster_Action:
				Victory = false;
				Nickname = "[8C1C00]" + Language.Mail_Dialog.UnsuccessfulAttack + "[-]";
				break;
			// An unknown type puts its type value into the caption rather than throwing.
			default:
				Victory = true;
				Nickname = "UNKNOWN MAILTYPE: " + ReportMail.Type;
				break;
		}

		// Without a user the rest is skipped, except for resource support, which reads the sender
		// from its resources payload instead.
		_user = GetUser();
		if(_user == null && Mail.Type != MailType.ResourceSupport) return;

		switch (Mail.Type)
		{
			case MailType.Battle:
				switch (ReportMail.Battle.Type)
				{
					case BattleMailType.Attacker:
						ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Win ? 0 : 1;
						break;
					
					case BattleMailType.Defender:
						ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Win ? 4 : 5;
						break;
					
					case BattleMailType.Spy:
						ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Win ? 6 : 7;
						break;
					
					case BattleMailType.SpyDefender:
						ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Win ? 2 : 3;
						break;
					
					case BattleMailType.ResourceCollection:
						
						break;

					case BattleMailType.Assault:
						ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Win ? 0 : 1;
						break;
					case BattleMailType.ContestedLairDefender:
						ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Win ? 4 : 5;
						break;
				}

				// The location name fills the placeholder in the localized target text.
				LastMessage = string.Format("[461e1a]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target, "[461e1a]" + GetLocationName(_user));
				break;

			case MailType.ReinforceAction:
				LastMessage = "[461e1a]" + Language.Information_AboutOtherPlayers_Dialog.Tab_Player + "[-] [461e1a]";
				
				// Without a reinforce payload only the prefix is kept and the icon stays
				// unchanged; otherwise the alliance tag (if any) and the name are added, with icon
				// 8 when arriving and 9 when leaving.
				if (ReportMail.Reinforce != null)
				{
					if (_user != null && _user.Alliance != null)
					{
						LastMessage += "[" + _user.Alliance.Tag + "]";
					}
					
					LastMessage += DataHelper.GetUserName(_user) + "[-]";

					ReportIcon = ReportMail.Reinforce.Direction == ReinforceDirection.ToRelocation ? 8 : 9;
				}
				break;

			case MailType.ResourceCollection:
				LastMessage = string.Format("[461e1a]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target,  "[461e1a]" + GetLocationName(_user));
				ReportIcon = 10;
				break;

			case MailType.ResourceSupport:
				LastMessage = "[461e1a]" + Language.Information_AboutOtherPlayers_Dialog.Tab_Player + "[-] [461e1a]";
				
				// A tag is added only for an alliance with a positive id.
				if(ReportMail.Resources.Sender.Alliance != null && ReportMail.Resources.Sender.Alliance.Id > 0)
					LastMessage += "[" + ReportMail.Resources.Sender.Alliance.Tag + "]";

				LastMessage += DataHelper.GetUserName(ReportMail.Resources.Sender) + "[-]";
				SetResourcesSupportIcon();
				break;

			case MailType.Monster:
				// Monster name in the current language, or empty when that language has no entry.
				string monsterName = ReportMail.Monster.DictionaryInfo.Names.ContainsKey(LanguageInitializer.currentLang) ? 
					ReportMail.Monster.DictionaryInfo.Names[LanguageInitializer.currentLang].ToString() : string.Empty;
				LastMessage = string.Format("[461e1a]" + Language.ReportsMoreDetailed_Dialogs.TargetInvaders + " {0}", 
					"[461e1a]" + monsterName);
				break;

			case MailType.Battle_Action:
				LastMessage = string.Format("[461e1a]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target + "[-]", "[461e1a]" + GetLocationName(_user));
				ReportIcon = 1;
				break;

			case MailType.Action:
				LastMessage = string.Format("[461e1a]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target + "[-]", "[461e1a]" + GetLocationName(_user));
				ReportIcon = 7;
				break;

			case MailType.Reinforce_Action:
				LastMessage = string.Format("[461e1a]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target + "[-]", "[461e1a]" + GetLocationName(_user));
				ReportIcon = 9;
				break;

			case MailType.Thief_Action:
				LastMessage = string.Format("[461e1a]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target + "[-]", "[461e1a]" + GetLocationName(_user));
				ReportIcon = 1;
				break;

			case MailType.Monster_Action:
				// With no user, or a location that is not a lair, the line uses the not-completed
				// text; otherwise it names the invader lair as the target.
				LastMessage = _user == null || !_user.Location.IsMonsterLair ? string.Format("[461e1a]" + Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted, "[-]") : 
					string.Format("[461e1a]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target + "[-]", Language.InvadersReport_Dialog.InvaderLair);
				ReportIcon = 1;
				break;

			default:
				LastMessage = "Default";
				break;
		}

		// Date and unread state are refreshed only when neither early return above was taken.
		UpdateDateTime();
		Unread = Mail.Unread;

		// Alliance mails override any per-type icon with the battle win/loss pair 0/1.
		if (Mail.IsAlliance)
		{
			ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Win ? 0 : 1;
		}
	}

	protected override void UpdateDateTime()
	{
		DateTimeText = Veltelix.ReportMailListItemConst.FormatDateTime(Mail.Date);
	}

	/// <summary>
	/// Virtual, so a subclass can override the icon set for resource support.
	/// </summary>
	protected virtual void SetResourcesSupportIcon()
	{
		ReportIcon = 10;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		CoreBase.Server.Mail.MailOpen += MailOpenHandler;
	}

	/// <summary>
	/// Prefers the mail's own user; otherwise it checks the payloads in this fixed order and takes
	/// the first present one, returning null when none is present.
	/// </summary>
	private Data.UserData GetUser()  {
		if(ReportMail == null) return null;

		Data.UserData user = ReportMail.User;

		if(user == null) 
		{
			if(ReportMail.Reinforce != null) 
				user = ReportMail.Reinforce.Sender.User;
			else if(ReportMail.AttackFail != null) 
				user = ReportMail.AttackFail.Defender.User;
			else if(ReportMail.SpyFail != null) 
				user = ReportMail.SpyFail.Defender.User;
			else if(ReportMail.ReinforceFail != null) 
				user = ReportMail.ReinforceFail.Defender.User;
			else if(ReportMail.AssaultFail != null) 
				user = ReportMail.AssaultFail.Attacker.User;
			else if(ReportMail.Monster != null) 
				user = ReportMail.Monster.BattlePlace;
			else if(ReportMail.MonsterFail != null) 
				user = ReportMail.MonsterFail.Defender.User;
		}

		return user;
	}

	/// <summary>
	/// Keeps show their own name and lairs a fixed label; other types index localized name tables
	/// by location type number, using the kingdoms-war table for special revenge locations.
	/// </summary>
	private string GetLocationName(Data.UserData user) {
		if (user.Location.Type == LocationType.Keep) {
			return user.Location.Name;
		}

		if(user.Location.IsMonsterLair) {
			return Language.InvadersReport_Dialog.InvaderLair;
		}

		if (DataHelper.IsSpecialRevengeLocation (user.Location)) {
			return Language.KingdomsWar.LocationName [(int)user.Location.Type].Value;
		} else {
			return Language.Locations.Name [(int)user.Location.Type].Value;
		}
	}

	/// <summary>
	/// Replaces the row's mail with the full copy whose key matches, but does not call UpdateData,
	/// so the shown text stays as it was.
	/// </summary>
	private void MailOpenHandler(Data.MailReportEventData data)
	{
		for(var i = 0; i < data.List.Count; i++)
		{
			var mail = data.List[i];

			if(mail.Key != this.ReportMail.Key)
				continue;
			
			this.ReportMail = (Data.ReportMailData)mail;
			this.ReportMail.IsFull = true;
		}
	}
}
