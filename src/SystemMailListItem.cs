/*
 * Renders a system-report mail as a list row with a title, message text, date, unread flag and
 * icon. UpdateData takes the title from the localized title table, indexed by the system subtype.
 * It gets the text from SystemMessageText and maps the subtype to an icon sprite name.
 * SystemMessageText looks up the subtype's localized message template. It fills the template's
 * placeholders from the report's user, alliance, competition or location fields, or replaces the
 * template with raw report text for some subtypes.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;
using Data;

public class SystemMailListItem : MailListItem
{
	public SystemMailListItem(ReportMailData mail) : base(mail, "Mail/System/ListItem")
	{
	    this.ReportMail = mail; // всегда создается из ReportMailData
	}

	readonly Property<string> _privateIconProperty = new Property<string>();
	public Property<string> IconProperty
	{
		get { return _privateIconProperty; }
	}
	public string Icon
	{
		get { return IconProperty.GetValue(); }
		set { IconProperty.SetValue(value); }
	}
	
	/// <summary>
	/// Holds the report given to the constructor; UpdateData and SystemMessageText read all system
	/// fields from it.
	/// </summary>
	public ReportMailData ReportMail {get;set;}
	
	protected override void UpdateData()
	{
	    var mail = this.ReportMail;
	    
        // A mail whose type is not System gets the enum name as its title, and its message text is
        // not set here.
        switch (mail.Type)
        {
            case MailType.System:
                SystemMailData container = mail.System;
                
                // The title table is indexed by the numeric subtype. MarchContest borrows the
                // MarchResource title.
                Nickname = Language.Types_Of_System_Messages.Title[(int) container.SubType];
                
                if (container.SubType == SystemMailType.MarchContest)
                    Nickname = Language.Types_Of_System_Messages.Title[(int)SystemMailType.MarchResource];
                
                // This title has a placeholder that is filled with the user's display name.
                if (container.SubType == SystemMailType.EditDescriptionAlliance)
                    Nickname = string.Format(Nickname, DataHelper.GetUserName(container.User));
                
                LastMessage = SystemMessageText(container);
                break;
            default:
                Nickname = mail.Type.ToString();
                break;
        }
        
        UpdateDateTime();

        Unread = Mail.Unread;
        
        // The icon is chosen from the system subtype, whatever the mail type. Subtypes that are
        // not listed fall back to the generic mail icon, and several subtypes share a sprite.
        switch (this.ReportMail.System.SubType)
        {
            case SystemMailType.WelcomeKon: Icon = "icon_85_message_support"; break;
            case SystemMailType.RankingAlliance: Icon = "icon_44_rasformirovat_alliance"; break;
            case SystemMailType.AllianceReject: Icon = "icon_36_getout_klan"; break;
            case SystemMailType.AllianceInvite: Icon = "icon_42_priziv_v_alliance"; break;
            case SystemMailType.AllianceKick: Icon = "icon_36_getout_klan"; break;
            case SystemMailType.AllianceChangeLead: Icon = "icon_43_peredacha_liderstva"; break;
            case SystemMailType.Sms: Icon = "icon_35_sms_all"; break;
            case SystemMailType.AllianceDelete: Icon = "icon_36_getout_klan"; break;
            case SystemMailType.EditDescriptionAlliance:
            case SystemMailType.AllianceJoinRequest: Icon = "icon_36_getout_klan"; break;
            case SystemMailType.AllianceAcceptRequest: Icon = "icon_37_zajavki_na_vstuplenie"; break;
            case SystemMailType.AllianceBecomeLead: Icon = "icon_43_peredacha_liderstva"; break;
            case SystemMailType.AllianceSendStatus: Icon = "icon_32_stena_klana"; break;
            case SystemMailType.AllianceRejectRequest:
            case SystemMailType.MarchExpedition: Icon = "icon_37_zajavki_na_vstuplenie"; break;
            default: Icon = "icon_64_mail"; break;
        }
	}

	string SystemMessageText(SystemMailData msg)
	{
	    // MarchContest also borrows the MarchResource message template and is formatted the same
	    // way below.
	    var template = Language.Types_Of_System_Messages.Message[(int)msg.SubType];
	    if (msg.SubType == SystemMailType.MarchContest)
	        template = Language.Types_Of_System_Messages.Message[(int)SystemMailType.MarchResource];

        // A subtype with no localized template yields empty text before any case below runs, even
        // for cases that ignore the template.
        if (template == null) return string.Empty;

        var container = this.ReportMail.System;
        switch (msg.SubType)
        {
            case SystemMailType.WelcomeKon: template = container.Title; break;
            case SystemMailType.AllianceAcceptRequest:
            case SystemMailType.EditDescriptionAlliance:
            case SystemMailType.AllianceJoinRequest:
                // The alliance is the report's own when it is set with a positive Id, otherwise
                // the user's current alliance. It fills the second placeholder as "[Tag] Name",
                // after the user name.
                var allianceInvite = container.Alliance != null && container.Alliance.Id > 0 ? container.Alliance : (container.User != null ? container.User.Alliance : null);
                template = string.Format(template, DataHelper.GetUserName(container.User), "[" + allianceInvite.Tag + "] " + allianceInvite.Name); break;
            case SystemMailType.AllianceBecomeLead:
            case SystemMailType.AllianceSendStatus:
                template = string.Format(template, DataHelper.GetUserName(container.User)); break;
            case SystemMailType.RankingAlliance:
            case SystemMailType.AllianceReject:
            case SystemMailType.AllianceInvite:
            case SystemMailType.AllianceDelete:
                var alliance = container.Alliance != null && container.Alliance.Id > 0 ? container.Alliance : (container.User != null ? container.User.Alliance : null);
                template = string.Format(template, "[" + alliance.Tag + "] " + alliance.Name); break;
            case SystemMailType.AllianceKick:
                // Uses a separate rejection template instead of the subtype's own, with the user's
                // current alliance.
                var currentAlliance = container.User.Alliance;
                var name = "[" + currentAlliance.Tag + "] " + currentAlliance.Name;
                template = string.Format(Language.MailMoreDetailed_Dialogs.YourRequestForJoiningClanBeenRejected, name); break;
            case SystemMailType.AllianceChangeLead:
                var newAlliance = container.Alliance;
                template = string.Format(template, "[" + newAlliance.Tag + "] " + newAlliance.Name); break;
            // WelcomeKon and Sms both show the report title itself and discard the template.
            case SystemMailType.Sms: template = msg.Title; break;
            case SystemMailType.AllianceRejectRequest: 
                var aliance1 = container.Alliance != null && container.Alliance.Id > 0 ? container.Alliance : (container.User != null ? container.User.Alliance : null);
                template = string.Format(template, "[" + aliance1.Tag + "] " + aliance1.Name); break;
            case SystemMailType.MarchExpedition: 
                template = string.Format(template, DataHelper.GetUserName(container.User)); break;
            case SystemMailType.MarchCaravan:
                // Competition points are rounded to whole numbers. Caravan, ranking, contest and
                // resource messages get points, place and caption. Participant and brawl messages
                // get the caption, then the points passed to the number helper with "," as
                // separator.
                template = string.Format(template, Math.Round(container.CompetitionMessage.Points), container.CompetitionMessage.Place, container.CompetitionMessage.GetCaption()); break;
            case SystemMailType.MarchCaravanParticipant:
                template = string.Format(template, container.CompetitionMessage.GetCaption(), Helper.FormatNumberWithSeparator(Math.Round(container.CompetitionMessage.Points), ",", false)); break;
            case SystemMailType.MarchRanking:
                template = string.Format(template, Math.Round(container.CompetitionMessage.Points), container.CompetitionMessage.Place, container.CompetitionMessage.GetCaption()); break;
            case SystemMailType.MarchRankingParticipant:
                template = string.Format(template, container.CompetitionMessage.GetCaption(), Helper.FormatNumberWithSeparator(Math.Round(container.CompetitionMessage.Points), ",", false)); break;
            case SystemMailType.MarchBrawl:
                template = string.Format(template, container.CompetitionMessage.GetCaption(), Helper.FormatNumberWithSeparator(Math.Round(container.CompetitionMessage.Points), ",", false)); break;
            case SystemMailType.MarchContest:
            case SystemMailType.MarchResource:
                 template = string.Format(template, Math.Round(container.CompetitionMessage.Points), container.CompetitionMessage.Place, container.CompetitionMessage.GetCaption()); break;
            case SystemMailType.MarchShiptInternalState:
                 template = string.Format(template, Math.Round(container.CompetitionMessage.Points), container.CompetitionMessage.Place, container.CompetitionMessage.GetCaption()); break;
            // These subtypes show their template unchanged.
            case SystemMailType.EnteringArriveResource:
            case SystemMailType.EnteringArriveExpedition:
            case SystemMailType.AllianceInviteFromGarden:
            case SystemMailType.AllianceJoinFromGarden:
                // do nothing
                break;
            // The placeholder gets a location state word: Siege for Construct, UnderProtection for
            // Protect, and Open for any other state.
            case SystemMailType.BuyingNaturalResourceCave:
                var resource = Language.Locations_Dialog.Open;
                if (container.WonderState == Braredex.Vikings.Server.API.Dictionary.WonderLocationState.Construct) resource = Language.Locations_Dialog.Siege;
                else if (container.WonderState == Braredex.Vikings.Server.API.Dictionary.WonderLocationState.Protect) resource = Language.Locations_Dialog.UnderProtection;
                template = string.Format(template, resource);
                break;
            case SystemMailType.CreatedStrongholdDignity:    
                              
                // The dignity title name is looked up by the numeric DignityId.
                template = string.Format(template, Language.PlaceOfPower_Title_Dialog.Titles_Name[(int)container.DignityId].Value);
                break;
            case SystemMailType.CharacterSpecialization:
                // The social service is turned into its display name by the social manager.
                template = string.Format(template, CoreBase.Game.SocialManager.GetSocialName(container.SocialService));
                break;
            case SystemMailType.WelcomeNewInstance:
            case SystemMailType.Reclassification:
                // do nothing
                break;
            // Unlisted subtypes show the report's raw message and ignore the template.
            default: template = container.Message; break;
        }

		return template;
	}
}
