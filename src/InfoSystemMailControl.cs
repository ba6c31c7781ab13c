/*
 * Builds the text of a system-mail block in the mail view. After the base control is created,
 * CreateControls switches on the mail's system subtype and fills the bound Info string, and for
 * some subtypes Comment. It draws on localized message templates, alliance tag and name, user
 * names and competition figures. The text carries NGUI color tags: each colored run opens with a
 * bracketed hex code and closes with [-]. PreferableSize then measures the prefab's "background"
 * widget, so the reported height follows the text that was filled in. Subclasses run this switch
 * through base.CreateControls and replace or extend its result afterwards.
 */
using System;
using UnityEngine;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API;

/// <summary>
/// Base of the view-button, item and wonder mail blocks. Mail, System and Alliance come from
/// SystemCommonBlock and are read from the control's Data.
/// </summary>
public class InfoSystemMailControl : SystemCommonBlock
{
	#region Constructor

	/// <summary>
	/// A null or empty prefab name falls back to "InfoBlock", which SystemCommonBlock turns into
	/// the path "Mail/System/Block/InfoBlock".
	/// </summary>
	public InfoSystemMailControl(string prefabname)
		: base(string.IsNullOrEmpty(prefabname) ? "InfoBlock" : prefabname)
	{
	}

	#endregion // Constructor

	#region Properties

	/// <summary>
	/// Backing store for the main message text. The prefab binds to InfoProperty, so assigning Info
	/// updates the view.
	/// </summary>
	private readonly EZData.Property<string> _privateInfoProperty = new EZData.Property<string>();
	public EZData.Property<string> InfoProperty
	{
		get { return _privateInfoProperty; }
	}
	public string Info
	{
		get { return InfoProperty.GetValue(); }
		set { InfoProperty.SetValue(value); }
	}

	/// <summary>
	/// Secondary text. It is set only for LeaderDeleteMember and KingdomChangedWarningToMember,
	/// where it shows the server-supplied MessageText.
	/// </summary>
	private readonly EZData.Property<string> _privateCommentProperty = new EZData.Property<string>();
	public EZData.Property<string> CommentProperty
	{
		get { return _privateCommentProperty; }
	}
	public string Comment
	{
		get { return CommentProperty.GetValue(); }
		set { CommentProperty.SetValue(value); }
	}

	#endregion // Properties

	#region Methods

	/// <summary>
	/// Puts the alliance tag and name on their own line, between line breaks, and substitutes that
	/// line for {0} in message template 5. The method is virtual so a subclass can change the
	/// wording.
	/// </summary>
	protected virtual string FormatUserDeleteByLeaderInfo()
	{
		string allys = "\n" + "[c6c2c2][" + Alliance.Tag + "] " + Alliance.Name + "[-]\n";
		return " [838181]" + String.Format((string)Language.Types_Of_System_Messages.Message[5], allys) + "[-] ";
	}
	/// <summary>
	/// Same shape as FormatUserDeleteByLeaderInfo, but with template 4 and a different color tag on
	/// the alliance line.
	/// </summary>
	protected virtual string FormatAllianceDeleteByLeaderInfo()
	{
		string allys = "\n" + "[FFBD30][" + Alliance.Tag + "] " + Alliance.Name + "[-]\n";
		return " [c6c2c2]" + String.Format((string)Language.Types_Of_System_Messages.Message[4], allys) + "[-] ";
	}

	/// <summary>
	/// Indexes the message table by the numeric value of the subtype itself, so the table must hold
	/// an entry at that position. Nothing is substituted into the template.
	/// </summary>
	protected virtual string FormatAllianceRuleChanged()
	{
		return "[c6c2c2]" + (string)Language.Types_Of_System_Messages.Message[(int)Mail.System.SubType] + "[-]";
	}

	#endregion // Methods
	#region Overrides

	/// <summary>
	/// Width is fixed at 768. Height is the measured bounds of the "background" child plus 10, so a
	/// background 200 units tall gives 768 by 210. The prefab must contain a child with that name.
	/// </summary>
	public override Point PreferableSize
	{
		get
		{
			var to = ContentTransform.FindChild("background");
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(to);

			return new Point(
				Mathf.RoundToInt(768),
				Mathf.RoundToInt(bounds.size.y + 10),
				default(int));
		}
	}

	/// <summary>
	/// Fills Info per subtype. A subtype not listed in the switch leaves Info and Comment as they
	/// were.
	/// </summary>
	protected override void CreateControls()
	{
		// Runs the base setup first, so the prefab content exists before the bound properties are
		// written.
		base.CreateControls();
		switch (Mail.System.SubType)
		{
			case SystemMailType.AllianceRuleWarningLeader:
				// Template 14 takes two arguments: {0} is the sender's name and {1} is the
				// alliance tag and name, each set off by line breaks.
				Info = " [838181]" + String.Format((string)Language.Types_Of_System_Messages.Message[14],
									   "\n" + "[c6c2c2]" + DataHelper.GetUserName(System.User) + "[-]\n",
                                       "\n" + "[c6c2c2][" + Alliance.Tag + "] " + Alliance.Name + "[-]" ) + "[-] ";
				break;
			case SystemMailType.LeaderDeleteMember:// Leader throw player from alliance
				Info = FormatUserDeleteByLeaderInfo();
				Comment = "[838181]" + Mail.System.MessageText + "[-]";
				break;
			case SystemMailType.LeaderKickedNewMember:		// Ally event

				Info = " [838181]" + String.Format((string)Language.Types_Of_System_Messages.Message[15], "\n" + "[c6c2c2]" + DataHelper.GetUserName(System.User) + "[-]\n") + "[-] ";
                break;
			case SystemMailType.LeaderJoinFailed:// Ally event
				Info = " [838181]" + String.Format((string)Language.Types_Of_System_Messages.Message[8], "\n" + "[c6c2c2][" + Alliance.Tag + "] " + Alliance.Name + "[-]\n") + "[-] ";
				break;
			case SystemMailType.DeclineRequestToJoinAlliance:// Ally event
				Info = " [838181]" + String.Format((string)Language.Types_Of_System_Messages.Message[12], "\n" + "[c6c2c2][" + Alliance.Tag + "] " + Alliance.Name + "[-]") + "[-]";
				break;
			case SystemMailType.LeaderForcedMemberJoin:		// Ally event
				Info = " [838181]" + String.Format((string)Language.Types_Of_System_Messages.Message[13], "\n" + "[c6c2c2]" + DataHelper.GetUserName(System.User) + "[-]\n",
											"\n" + "[c6c2c2][" + Alliance.Tag + "] " + Alliance.Name + "[-]") + "[-] ";
				break;
			case SystemMailType.KingdomChangedWarningToMember:
				Info = " [838181]" + String.Format((string)Language.Types_Of_System_Messages.Message[28],
									"\n" + "[c6c2c2]" + DataHelper.GetUserName(System.User) + "[-]\n",
									"\n" + "[c6c2c2][" + Alliance.Tag + "] " + Alliance.Name + "[-]") + "[-] ";
				Comment = "[838181]" + Mail.System.MessageText + "[-]";
				Helper.WaitFrame(2, Parent.Update);
				break;
			case SystemMailType.PlayerRejectedInvitationToJoinClan:// Ally message
				Info = " [838181]" + String.Format(Language.MailMoreDetailed_Dialogs.PlayerDeniedInvitationToJoinYourClan, "\n" + "[c6c2c2]" + DataHelper.GetUserName(System.User) + "[-]\n") + "[-] ";
				break;
			case SystemMailType.LeftMessageForClanMember:// Alliance message
				Info = " [838181]" + String.Format(Language.MailMoreDetailed_Dialogs.PlayerLeftNewMessageOnClanWall, "\n" + "[c6c2c2]" + DataHelper.GetUserName(System.User) + "[-]\n") + "[-] ";
				break;
			// Competition subtypes read Mail.System.CompetitionMessage. Points is rounded with
			// Math.Round before it is formatted with a separator, so 1234.6 is shown as 1235 in
			// Helper's separator style.
			case SystemMailType.CompetitionForPlaceInTop10Players:
				Info = " [838181]" + String.Format((string)Language.Types_Of_System_Messages.Message[20],
										"[c6c2c2]" + Mail.System.CompetitionMessage.GetCaption() + "[-]",
										"[c6c2c2]" + Helper.FormatNumberWithSeparator(Math.Round(Mail.System.CompetitionMessage.Points)) + "[-]") + "[-] ";
				break;
			// The reward-track cases use a different pair of color tags. They pass points, place
			// and caption in that order, as {0}, {1} and {2}.
			case SystemMailType.CompetitionTenthPlaceRewardTrackLose:
				Info = " [461e1a]" + String.Format((string)Language.Types_Of_System_Messages.Message[18], 
										"[6b3005]" + Helper.FormatNumberWithSeparator(Math.Round(Mail.System.CompetitionMessage.Points)) + "[-]", 
										"[6b3005]" + Mail.System.CompetitionMessage.Place + "[-]", 
										"[6b3005]" + Mail.System.CompetitionMessage.GetCaption() + "[-]") + "[-] ";
				break;
			case SystemMailType.CompetitionForPlaceInTop10Alliances:
				Info = " [838181]" + String.Format((string)Language.Types_Of_System_Messages.Message[21],
										"[c6c2c2]" + Mail.System.CompetitionMessage.GetCaption() + "[-]",
										"[c6c2c2]" + Helper.FormatNumberWithSeparator(Math.Round(Mail.System.CompetitionMessage.Points)) + "[-]") + "[-] ";
				break;
			case SystemMailType.CompetitionTenthPlaceRewardTrackWin:
				Info = " [461e1a]" + String.Format((string)Language.Types_Of_System_Messages.Message[19],
										"[6b3005]" + Helper.FormatNumberWithSeparator(Math.Round(Mail.System.CompetitionMessage.Points)) + "[-]",
										"[6b3005]" + Mail.System.CompetitionMessage.Place + "[-]",
										"[6b3005]" + Mail.System.CompetitionMessage.GetCaption() + "[-]") + "[-] ";
				break;
			case SystemMailType.CompetitionForPlaceInTop10PlayersByKD:
				Info = " [838181]" + String.Format((string)Language.Types_Of_System_Messages.Message[21],
										"[c6c2c2]" + Mail.System.CompetitionMessage.GetCaption() + "[-]",
										"[c6c2c2]" + Helper.FormatNumberWithSeparator(Math.Round(Mail.System.CompetitionMessage.Points)) + "[-]") + "[-] ";
				break;
			// Template 30 takes points, place and caption, in that order.
			case SystemMailType.CompetitionForPlaceInTop10AlliancesByDestroyPoints:
				Info = " [838181]" + String.Format((string)Language.Types_Of_System_Messages.Message[30],
										"[c6c2c2]" + Helper.FormatNumberWithSeparator(Math.Round(Mail.System.CompetitionMessage.Points)) + "[-]",
										"[c6c2c2]" + Mail.System.CompetitionMessage.Place + "[-]",
										"[c6c2c2]" + Mail.System.CompetitionMessage.GetCaption() + "[-]") + "[-] ";
				break;
			case SystemMailType.CompetitionForPlaceInTop10AlliancesByKD:
				Info = " [838181]" + String.Format((string)Language.Types_Of_System_Messages.Message[32],
										"[c6c2c2]" + Helper.FormatNumberWithSeparator(Math.Round(Mail.System.CompetitionMessage.Points)) + "[-]",
										"[c6c2c2]" + Mail.System.CompetitionMessage.Place + "[-]",
										"[c6c2c2]" + Mail.System.CompetitionMessage.GetCaption() + "[-]") + "[-] ";
				break;
			case SystemMailType.MemberBecameOfficerInAnAlliance:
				// Uses the alliance of the mail's user rather than the Alliance property, so the
				// user's alliance is shown even when the mail carries an alliance of its own.
				var alliance = Mail.System.User.Alliance;
				var rangName =  "\n" + "[c6c2c2][" + alliance.Tag + "] " + alliance.Name + "[-]\n";
				Info = " [838181]" + String.Format((string)Language.Types_Of_System_Messages.Message[9], rangName) + "[-] ";
				break;
			case SystemMailType.LeaderDeleteYourAlliance:	// Ally event
				Info = FormatAllianceDeleteByLeaderInfo();
				break;
			case SystemMailType.SocialInviteRejected:
				// The social service name comes from the game's SocialManager, for the service
				// recorded on the mail.
				Info = " [c6c2c2]" + String.Format((string)Language.Types_Of_System_Messages.Message[29], CoreBase.Game.SocialManager.GetSocialName(Mail.System.SocialService)) + "[-] ";
				break;
			case SystemMailType.SocialInviteMessageEmpty:
				Info = "[c6c2c2]" + (string)Language.Types_Of_System_Messages.Message[33] + "[-]";
				break;
			case SystemMailType.AllianceRuleChanged:
				Info = FormatAllianceRuleChanged();
				break;
		}
		// Runs for every subtype, including unlisted ones. Helper.WaitFrame is given 2 and
		// Parent.Update, so the parent's update is deferred instead of running inside
		// CreateControls.
		Helper.WaitFrame(2, Parent.Update);		
	}
	#endregion // Overrides
}
