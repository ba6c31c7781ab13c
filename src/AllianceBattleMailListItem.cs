/*
 * Builds one row of the alliance battle mail list from a report mail. `UpdateData` reads the
 * report's user and battle and derives the win flag. From the report's alliance message type it
 * picks whose side the row is told from, which headline and icon index to show, and whose name,
 * alliance and crest count as the enemy. Every shown value sits in its own `Property` object with
 * a plain getter and setter, so whatever binds to the row sees each change. `CreateControls`
 * resolves the helper that `UpdateData` later needs for the date text.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;

public class AllianceBattleMailListItem : MailListItem
{
	/// <summary>
	/// Resolved in `CreateControls` and used only for the date text at the end of `UpdateData`, so
	/// it is null until `CreateControls` has run.
	/// </summary>
	private IAllianceBattleMailListItemHelper _helper;

	/// <summary>
	/// Each field holds one value of the row; the public `...Property` getter hands out the object
	/// itself, and the matching plain property reads or writes its value.
	/// </summary>
	private readonly Property<bool> _privateVictoryProperty = new Property<bool>();
	private readonly Property<int> _privateReportIconProperty = new Property<int>();
	private readonly Property<string> _privateLastMessageOtherProperty = new Property<string>();
	private readonly Property<bool> _privateIsAttackProperty = new Property<bool>();
	private readonly Property<string> _privateEnemyAllianceNameProperty = new Property<string>();
	private readonly Property<Texture2D> _privateEnemyIconProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateEnemyFormProperty = new Property<Texture2D>();
	private readonly Property<bool> _privateEnamyHasAllianceProperty = new Property<bool>();

	/// <summary>
	/// Label color tags; `ResultText` puts one of them before the text and closes it with "[-]".
	/// </summary>
	protected string VictoryColor = "[81c422]";
	protected string LostColor = "[ff1c04]";

	public AllianceBattleMailListItem (Data.ReportMailData mail) : base(mail, "AlliancePanel/ClanWars/ListItem")
	{
		
	}

	public Property<bool> VictoryProperty
	{
		get { return _privateVictoryProperty; }
	}

	public bool Victory
	{
		get { return VictoryProperty.GetValue(); }
		set { VictoryProperty.SetValue(value); }
	}

	public Property<int> ReportIconProperty
	{
		get { return _privateReportIconProperty; }
	}

	public int ReportIcon
	{
		get { return ReportIconProperty.GetValue(); }
		set { ReportIconProperty.SetValue(value); }
	}

	public Property<string> LastMessageOtherProperty
	{
		get { return _privateLastMessageOtherProperty; }
	}

	public string LastMessageOther
	{
		get { return LastMessageOtherProperty.GetValue(); }
		set { LastMessageOtherProperty.SetValue(value); }
	}

	public Property<bool> IsAttackProperty
	{
		get { return _privateIsAttackProperty; }
	}

	public bool IsAttack
	{
		get { return IsAttackProperty.GetValue(); }
		set { IsAttackProperty.SetValue(value); }
	}

	public Property<string> EnemyAllianceNameProperty
	{
		get { return _privateEnemyAllianceNameProperty; }
	}

	public string EnemyAllianceName
	{
		get { return EnemyAllianceNameProperty.GetValue(); }
		set { EnemyAllianceNameProperty.SetValue(value); }
	}

	public Property<Texture2D> EnemyIconProperty
	{
		get { return _privateEnemyIconProperty; }
	}

	public Texture2D EnemyIcon
	{
		get { return EnemyIconProperty.GetValue(); }
		set { EnemyIconProperty.SetValue(value); }
	}

	public Property<Texture2D> EnemyFormProperty
	{
		get { return _privateEnemyFormProperty; }
	}

	public Texture2D EnemyForm
	{
		get { return EnemyFormProperty.GetValue(); }
		set { EnemyFormProperty.SetValue(value); }
	}

	public Property<bool> EnamyHasAllianceProperty
	{
		get { return _privateEnamyHasAllianceProperty; }
	}

	public bool EnamyHasAlliance
	{
		get { return EnamyHasAllianceProperty.GetValue(); }
		set { EnamyHasAllianceProperty.SetValue(value); }
	}

	/// <summary>
	/// Cast with `as`, so it yields null when `Mail` is not a `ReportMailData`; `UpdateData` reads
	/// `ReportMail.User` directly, so the row must be built from a report mail.
	/// </summary>
	public Data.ReportMailData ReportMail
	{
		get { return Mail as Data.ReportMailData; }
		set { Mail = value; }
	}

	protected override void CreateControls()
	{
		// Resolved before the base call so the helper already exists for any work the base does.
		_helper = IoCSetup.Resolve<IAllianceBattleMailListItemHelper>();
		base.CreateControls();
	}

	protected override void UpdateData()
	{
		Data.UserData user = ReportMail.User;
		// A missing user or battle returns before anything is set, so the row keeps whatever
		// values it had, including its date.
		if (user == null)
		{
			return;
		}

		Data.BattleMailData battle = ReportMail.Battle;
		if (battle == null)
		{
			return;
		}

		// Only `Win` counts as victory; every other result type is shown as a loss.
		Victory = ReportMail.Battle.ResultType == BattleResultType.Win;

		// Attack and onslaught-attack reports are told from the attacker's side, with the defender
		// as enemy; the defense types reverse this. Any other message type sets nothing here, and
		// only the date is updated.
		switch (ReportMail.AllianceType)
		{
			case MessageType.AllianceBattleAttack:
				IsAttack = true;
				// Base icon pair for attack reports; the espionage cases below replace it with 6
				// or 7.
				ReportIcon = Victory ? 0 : 1;
				// An unlisted battle type leaves `Nickname` unchanged.
				switch (battle.Type)
				{
					case BattleMailType.Attack:
						Nickname = ResultText(Language.Mail_Dialog.SuccessfulAttack, Language.Mail_Dialog.UnsuccessfulAttack);
						break;
					case BattleMailType.Defense:
						Nickname = ResultText(Language.Mail_Dialog.SuccessfulDefense, Language.Mail_Dialog.UnsuccessfulDefense);
						break;
					case BattleMailType.Espionage:
						Nickname = ResultText(Language.Mail_Dialog.SuccessfulEspionage, Language.Mail_Dialog.UnsuccessfulEspionage);
						ReportIcon = Victory ? 6 : 7;
						break;
					case BattleMailType.EspionageDefense:
						Nickname = ResultText(Language.Mail_Dialog.ClansBattleSpyDetected, Language.Mail_Dialog.EnemySuccessfullyConductedEspionage);
						ReportIcon = Victory ? 6 : 7;
						break;
					case BattleMailType.Onslaught:
					// Both onslaught types use the onslaught headline in this branch, while the
					// defense branch groups `OnslaughtDefense` with `Defense`.
					case BattleMailType.OnslaughtDefense:
						Nickname = ResultText(Language.Mail_Dialog.SuccessfulOnslaught, Language.Mail_Dialog.UnsuccessfulOnslaught);
						break;
				}
				// `LastMessage` gets our side's name and `LastMessageOther` the enemy's; here we
				// are the attacker.
				LastMessageOther = GetUserName(battle.Defender.User);
				LastMessage = GetUserName(battle.Attacker.User);
				EnemyAllianceName = GetAllianceName(battle.Defender.User);
				SetEnemyIcon(battle.Defender.User);
				break;

			case MessageType.AllianceBattleDefense:
				IsAttack = false;
				// Defense reports use 4 or 5, or 2 or 3 for espionage.
				ReportIcon = Victory ? 4 : 5;
				switch (battle.Type)
				{
					case BattleMailType.Attack:
						Nickname = ResultText(Language.Mail_Dialog.SuccessfulAttack, Language.Mail_Dialog.UnsuccessfulAttack);
						break;
					case BattleMailType.Defense:
					case BattleMailType.OnslaughtDefense:
						Nickname = ResultText(Language.Mail_Dialog.SuccessfulDefense, Language.Mail_Dialog.UnsuccessfulDefense);
						break;
					case BattleMailType.Espionage:
						Nickname = ResultText(Language.Mail_Dialog.SuccessfulEspionage, Language.Mail_Dialog.UnsuccessfulEspionage);
						ReportIcon = Victory ? 2 : 3;
						break;
					case BattleMailType.EspionageDefense:
						Nickname = ResultText(Language.Mail_Dialog.ClansBattleSpyDetected, Language.Mail_Dialog.EnemySuccessfullyConductedEspionage);
						ReportIcon = Victory ? 2 : 3;
						break;
					case BattleMailType.Onslaught:
						Nickname = ResultText(Language.Mail_Dialog.SuccessfulOnslaught, Language.Mail_Dialog.UnsuccessfulOnslaught);
						break;
				}
				LastMessageOther = GetUserName(battle.Attacker.User);
				LastMessage = GetUserName(battle.Defender.User);
				EnemyAllianceName = GetAllianceName(battle.Attacker.User);
				SetEnemyIcon(battle.Attacker.User);
				break;

			case MessageType.AllianceOnslaughtAttack:
				IsAttack = true;
				// The onslaught message types ignore `battle.Type` and use a fixed headline.
				Nickname = ResultText(Language.Mail_Dialog.SuccessfulOnslaught, Language.Mail_Dialog.UnsuccessfulOnslaught);
				LastMessageOther = GetUserName(battle.Defender.User);
				LastMessage = GetUserName(battle.Attacker.User);
				ReportIcon = Victory ? 0 : 1;
				EnemyAllianceName = GetAllianceName(battle.Defender.User);
				SetEnemyIcon(battle.Defender.User);
				break;

			case MessageType.AllianceOnslaughtDefense:
				IsAttack = false;
				Nickname = ResultText(Language.Mail_Dialog.SuccessfulDefense, Language.Mail_Dialog.UnsuccessfulDefense);
				LastMessageOther = GetUserName(battle.Attacker.User);
				LastMessage = GetUserName(battle.Defender.User);
				ReportIcon = Victory ? 4 : 5;
				EnemyAllianceName = GetAllianceName(battle.Attacker.User);
				SetEnemyIcon(battle.Attacker.User);
				break;
		}

		DateTimeText = _helper.FormatDateTime(Mail.Date);
	}

	/// <summary>
	/// For example, with `Victory` true and `successText` "Won", the result is "[81c422]Won[-]"; on
	/// a loss, `failText` gets the red tag.
	/// </summary>
	private string ResultText(string successText, string failText)
	{
		return Victory ? VictoryColor + successText + "[-]" : LostColor + failText + "[-]";
	}

	/// <summary>
	/// Fallback order: a null user gives the name of `LocationType.None`; then a non-empty user
	/// name; then a wonder location's localized name, indexed by its type; then the alliance name;
	/// and last the `None` name again. `user.Name` must not be null, because `.Length` is read.
	/// </summary>
	private string GetUserName(Data.UserData user)
	{
		if (user == null)
		{
			return Dictionary.LocationType.None.ToString();
		}

		if (user.Name.Length > 0)
		{
			return user.Name;
		}

		if (user.Location != null && user.Location.IsWonder)
		{
			return (string)Language.Locations.Name[(int)user.Location.Type];
		}

		if (user.Alliance == null)
		{
			return Dictionary.LocationType.None.ToString();
		}

		return user.Alliance.Name;
	}

	private string GetAllianceName(Data.UserData user)
	{
		// Id 0 counts as no alliance, like a null alliance. Otherwise, tag "ABC" and name "Wolves"
		// give "[ABC] Wolves".
		if (user.Alliance == null || user.Alliance.Id == 0)
		{
			return string.Empty;
		}

		return "[" + user.Alliance.Tag + "] " + user.Alliance.Name;
	}

	private void SetEnemyIcon(Data.UserData user)
	{
		string iconName;
		string formName;
		// The crest is used only when the alliance has a positive id and the crest lookup
		// succeeds. Otherwise the user's avatar goes into the icon property and `EnemyForm` is
		// left as it was; `EnamyHasAlliance` tells the view which case applies.
		if (user.Alliance != null && user.Alliance.Id > 0 && DataHelper.GetAllianceCrest(user.Alliance.Gerb, out iconName, out formName))
		{
			SetImage(EnemyIconProperty, iconName, false);
			SetImage(EnemyFormProperty, formName, false);
			EnamyHasAlliance = true;
			return;
		}

		EnamyHasAlliance = false;
		Helper.LoadUserAvatar(user, EnemyIconProperty);
	}
}
