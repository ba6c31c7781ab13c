/*
 * Shows one on/off row for a push notification category and stores the user's choice. The category
 * given to the constructor drives two matching switch statements. They pick which
 * PushNotificationManager flag the row reads when built and writes when switched, and which
 * localized title and description it shows. CreateControls copies the flag's current value into
 * Switched, so the row opens in the stored state; ClickSwitch later writes each new value straight
 * to the manager. A category must be handled in both switches for its row to both show and store
 * its flag.
 */
using EZData;

public class PushNotificationSettingsItem : DynamicControl
{
    /// <summary>
    /// Fixed for the row's lifetime; both switches branch on it.
    /// </summary>
    private readonly NotificationSettingsPanel.PushSettingsType _type;
    /// <summary>
    /// Within this class the toggle state is set only in CreateControls; ClickSwitch does not write
    /// it back.
    /// </summary>
    private readonly Property<bool> _privateSwitchedProperty = new Property<bool>();
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    public PushNotificationSettingsItem(NotificationSettingsPanel.PushSettingsType type):base("Settings/PushNotificationSettingsItem")
    {
        _type = type;
    }

    public Property<bool> SwitchedProperty
    {
        get { return _privateSwitchedProperty; }
    }

    public bool Switched
    {
        get { return SwitchedProperty.GetValue(); }
        set { SwitchedProperty.SetValue(value); }
    }

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    /// <summary>
    /// Receives the toggle's new state as a boxed bool, writes it to the flag matching _type, then
    /// plays the click sound. In a matched case, a null or non-bool param throws on the unboxing
    /// cast. For example, a Boosts row called with true sets PushNotificationManager.IsBoostsOn to
    /// true.
    /// </summary>
    public void ClickSwitch(object param)
    {
        switch (_type)
        {
            case NotificationSettingsPanel.PushSettingsType.CityEvents:
            {
                // The cast sits inside each case, so for a category with no case param is never
                // read and cannot throw.
                PushNotificationManager.IsCityEventsOn = (bool) param;
                break;
            }

            case NotificationSettingsPanel.PushSettingsType.Boosts:
            {
                PushNotificationManager.IsBoostsOn = (bool)param;
                break;
            }

            case NotificationSettingsPanel.PushSettingsType.Mail:
            {
                PushNotificationManager.IsMailOn = (bool)param;
                break;
            }

            case NotificationSettingsPanel.PushSettingsType.Military:
            {
                PushNotificationManager.IsMilitaryOn = (bool)param;
                break;
            }

            case NotificationSettingsPanel.PushSettingsType.Competitions:
                {
                    PushNotificationManager.IsCompetitionsOn = (bool)param;
                    break;
                }

            case NotificationSettingsPanel.PushSettingsType.AllianceNews:
                {
                    PushNotificationManager.IsAllianceNewsOn = (bool)param;
                    break;
                }

            case NotificationSettingsPanel.PushSettingsType.AllianceHelp:
                {
                    PushNotificationManager.IsAllianceHelpOn = (bool)param;
                    break;
                }

            case NotificationSettingsPanel.PushSettingsType.DevelopersNews:
                {
                    PushNotificationManager.IsDevelopersNewsOn = (bool)param;
                    break;
                }
        }

        // Played after the switch, so it runs for every category, matched or not.
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    /// <summary>
    /// Runs after base.CreateControls. Each case sets the toggle from the stored flag and fills the
    /// title and description from Language.Settings_Dialog. A category with no case leaves all
    /// three unset.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        switch (_type)
        {
            case NotificationSettingsPanel.PushSettingsType.CityEvents:
                {
                    Switched = PushNotificationManager.IsCityEventsOn;
                    Title = Language.Settings_Dialog.EventsInTown;
                    Description = Language.Settings_Dialog.CompletionOfConstructionWarriorTrainingKnowledgeLearning;
                    break;
                }

            case NotificationSettingsPanel.PushSettingsType.Boosts:
                {
                    Switched = PushNotificationManager.IsBoostsOn;
                    Title = Language.Settings_Dialog.Boosts;
                    Description = Language.Settings_Dialog.ActivationAndDeactivationOfBoosts;
                    break;
                }

            case NotificationSettingsPanel.PushSettingsType.Mail:
                {
                    Switched = PushNotificationManager.IsMailOn;
                    Title = Language.Settings_Dialog.Mail;
                    Description = Language.Settings_Dialog.ReceiptOfNewMessagesOnMail;
                    break;
                }

            case NotificationSettingsPanel.PushSettingsType.Military:
                {
                    Switched = PushNotificationManager.IsMilitaryOn;
                    Title = Language.Settings_Dialog.Military;
                    Description = Language.Settings_Dialog.ResultsOfBattlesOfYourTroops;
                    break;
                }

            case NotificationSettingsPanel.PushSettingsType.Competitions:
            {
                Switched = PushNotificationManager.IsCompetitionsOn;
                Title = Language.Settings_Dialog.Competitions;
                Description = Language.Settings_Dialog.StartAndEndOfCompetitions;
                break;
            }

            // The alliance categories use the clan strings for their title and description.
            case NotificationSettingsPanel.PushSettingsType.AllianceNews:
            {
                Switched = PushNotificationManager.IsAllianceNewsOn;
                Title = Language.Settings_Dialog.ClanNews;
                Description = Language.Settings_Dialog.ChangesInClanMembership;
                break;
            }

            case NotificationSettingsPanel.PushSettingsType.AllianceHelp:
            {
                Switched = PushNotificationManager.IsAllianceHelpOn;
                Title = Language.Settings_Dialog.ClanHelp;
                Description = Language.Settings_Dialog.RequestsForAssistanceFromClanMembers;
                break;
            }

            // Must stay in step with the DevelopersNews case in ClickSwitch so the row writes the
            // same flag it reads.
            case NotificationSettingsPanel.PushSettingsType.DevelopersNews:
            {
                Switched = PushNotificationManager.IsDevelopersNewsOn;
                Title = Language.Settings_Dialog.NewsFromDevelopers;
                Description = Language.Settings_Dialog.GameNewsBankOffersNewGameFeatures;
                break;
            }
        }
    }
}
