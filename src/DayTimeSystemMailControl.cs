/*
 * Shows the date, time and an icon for a system mail. CreateControls formats the mail's Date into
 * a day/month/year text and a 24-hour time text. It picks the icon asset name from the system
 * mail's subtype and falls back to a generic mail icon.
 */
using EZData;
using Braredex.Vikings.Server.API;

public class DayTimeSystemMailControl : SystemCommonBlock
{
    private readonly EZData.Property<string> _privateDateTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateIconProperty = new EZData.Property<string>();

    public EZData.Property<string> DateTextProperty
    {
        get
        {
            return _privateDateTextProperty;
        }
    }

    public string DateText
    {
        get
        {
            return DateTextProperty.GetValue();
        }
        set
        {
            DateTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TimeTextProperty
    {
        get
        {
            return _privateTimeTextProperty;
        }
    }

    public string TimeText
    {
        get
        {
            return TimeTextProperty.GetValue();
        }
        set
        {
            TimeTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> IconProperty
    {
        get
        {
            return _privateIconProperty;
        }
    }

    public string Icon
    {
        get
        {
            return IconProperty.GetValue();
        }
        set
        {
            IconProperty.SetValue(value);
        }
    }

    public DayTimeSystemMailControl() : base("DayTimeBlock")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Day and month are zero-padded and the year has four digits, joined by literal slashes.
        // The time uses 24-hour HH:mm, so a mail sent at 9:05 in the evening reads '21:05'.
        DateText = string.Format("{0:dd}/{0:MM}/{0:yyyy}", Mail.Date);
        TimeText = string.Format("{0:HH}:{0:mm}", Mail.Date);
        // Several subtypes share an icon; the icon values are asset names used as they stand.
        switch (System.SubType)
        {
            case SystemMailType.AcceptAllianceTransfer:
                Icon = "icon_44_rasformirovat_alliance";
                break;
            case SystemMailType.SupportRepy:
                Icon = "icon_85_message_support";
                break;
            case SystemMailType.ExitFromAlliance:
                Icon = "icon_36_getout_klan";
                break;
            case SystemMailType.OfferingJoinAlliance:
                Icon = "icon_42_priziv_v_alliance";
                break;
            case SystemMailType.KickFromAlliance:
                Icon = "icon_36_getout_klan";
                break;
            case SystemMailType.TransferLeadership:
                Icon = "icon_43_peredacha_liderstva";
                break;
            case SystemMailType.AllianceNotification:
                Icon = "icon_35_sms_all";
                break;
            case SystemMailType.RemoveLeaderShip:
                Icon = "icon_36_getout_klan";
                break;
            // ApplicationForJoin and ExitOrKick share one case and so one icon.
            case SystemMailType.ApplicationForJoin:
            case SystemMailType.ExitOrKick:
                Icon = "icon_36_getout_klan";
                break;
            case SystemMailType.MemberAppllyToAlliance:
                Icon = "icon_37_zajavki_na_vstuplenie";
                break;
            case SystemMailType.LiderAppoint:
                Icon = "icon_43_peredacha_liderstva";
                break;
            case SystemMailType.TransferDataAlliance:
                Icon = "icon_32_stena_klana";
                break;
            case SystemMailType.AllianceSubmit:
                Icon = "icon_37_zajavki_na_vstuplenie";
                break;
            // Any subtype not listed above gets the generic mail icon.
            default:
                Icon = "icon_64_mail";
                break;
        }
    }
}
