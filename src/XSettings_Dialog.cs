/// <summary>
/// Holds the texts of a settings dialog as read-only string properties. Each getter casts the
/// Language.listId entry under its own fixed key to string on every read, with no caching, so if
/// the table's contents change, every property returns the new text on its next access. The
/// instance keeps no state, and the properties can be read in any order.
/// </summary>
public class XSettings_Dialog
{
	public XSettings_Dialog()
	{
	}

	/// <summary>
	/// Water (id230) and Effects (id229) read keys outside the id1203 to id1216 block that holds
	/// labels such as Graphics, Sounds and Music.
	/// </summary>
	public string Water
	{
		get
		{
			return (string)Language.listId["id230"];
		}
	}

	/// <summary>
	/// Language names are spread over separate key ranges: Russian, English, German and French sit
	/// at id1210 and id1214 to id1216, Spanish and Italian at id6083 and id6084, Japanish and
	/// Korean at id11357 and id11358, and Turkish at id11986.
	/// </summary>
	public string German
	{
		get
		{
			return (string)Language.listId["id1215"];
		}
	}

	public string GameNewsBankOffersNewGameFeatures
	{
		get
		{
			return (string)Language.listId["id7527"];
		}
	}

	/// <summary>
	/// LanguageChange (id1212), ChangeLanguage_WinName (id1211) and Tongue (id1208) are three
	/// distinct keys, so each may carry a different text.
	/// </summary>
	public string LanguageChange
	{
		get
		{
			return (string)Language.listId["id1212"];
		}
	}

	/// <summary>
	/// PushNotifications (id7506) and Connected_Win_Name_PushNotifications (id7509) read different
	/// keys; all the notification group labels here fall in the id7506 to id7527 range.
	/// </summary>
	public string PushNotifications
	{
		get
		{
			return (string)Language.listId["id7506"];
		}
	}

	public string Animation
	{
		get
		{
			return (string)Language.listId["id1209"];
		}
	}

	public string Music
	{
		get
		{
			return (string)Language.listId["id1207"];
		}
	}

	public string Spanish
	{
		get
		{
			return (string)Language.listId["id6083"];
		}
	}

	public string Mail
	{
		get
		{
			return (string)Language.listId["id7516"];
		}
	}

	public string RequestsForAssistanceFromClanMembers
	{
		get
		{
			return (string)Language.listId["id7525"];
		}
	}

	public string ChangesInClanMembership
	{
		get
		{
			return (string)Language.listId["id7523"];
		}
	}

	public string DynamicShadows
	{
		get
		{
			return (string)Language.listId["id3398"];
		}
	}

	public string CompletionOfConstructionWarriorTrainingKnowledgeLearning
	{
		get
		{
			return (string)Language.listId["id7513"];
		}
	}

	public string French
	{
		get
		{
			return (string)Language.listId["id1216"];
		}
	}

	public string EventsInTown
	{
		get
		{
			return (string)Language.listId["id7512"];
		}
	}

	public string Sounds
	{
		get
		{
			return (string)Language.listId["id1206"];
		}
	}

	public string Notifications
	{
		get
		{
			return (string)Language.listId["id7510"];
		}
	}

	public string SoundsAndMusic
	{
		get
		{
			return (string)Language.listId["id1205"];
		}
	}

	public string ActivationAndDeactivationOfBoosts
	{
		get
		{
			return (string)Language.listId["id7515"];
		}
	}

	public string Graphics
	{
		get
		{
			return (string)Language.listId["id1204"];
		}
	}

	public string ClanNews
	{
		get
		{
			return (string)Language.listId["id7522"];
		}
	}

	public string ChangeLanguage_WinName
	{
		get
		{
			return (string)Language.listId["id1211"];
		}
	}

	public string Russian
	{
		get
		{
			return (string)Language.listId["id1210"];
		}
	}

	public string ClanHelp
	{
		get
		{
			return (string)Language.listId["id7524"];
		}
	}

	public string Connected_Win_Name_PushNotifications
	{
		get
		{
			return (string)Language.listId["id7509"];
		}
	}

	public string SettingsToTakeEffectRestartApplication
	{
		get
		{
			return (string)Language.listId["id1213"];
		}
	}

	public string Japanish
	{
		get
		{
			return (string)Language.listId["id11357"];
		}
	}

	public string NewsFromDevelopers
	{
		get
		{
			return (string)Language.listId["id7526"];
		}
	}

	public string PushNotificationsAreDisplayedAboveWindowsOfRunningProgramsTheyAreSupportedByManyAppsAndAnnounceAllImportantGameEvents
	{
		get
		{
			return (string)Language.listId["id7507"];
		}
	}

	public string Korean
	{
		get
		{
			return (string)Language.listId["id11358"];
		}
	}

	public string English
	{
		get
		{
			return (string)Language.listId["id1214"];
		}
	}

	public string Military
	{
		get
		{
			return (string)Language.listId["id7518"];
		}
	}

	public string ReceiptOfNewMessagesOnMail
	{
		get
		{
			return (string)Language.listId["id7517"];
		}
	}

	public string StartAndEndOfCompetitions
	{
		get
		{
			return (string)Language.listId["id7521"];
		}
	}

	/// <summary>
	/// Win_Name reads id1203, the first key of the block shared with Graphics and the sound labels.
	/// </summary>
	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id1203"];
		}
	}

	public string Boosts
	{
		get
		{
			return (string)Language.listId["id7514"];
		}
	}

	public string Italian
	{
		get
		{
			return (string)Language.listId["id6084"];
		}
	}

	public string Effects
	{
		get
		{
			return (string)Language.listId["id229"];
		}
	}

	public string Tongue
	{
		get
		{
			return (string)Language.listId["id1208"];
		}
	}

	public string Competitions
	{
		get
		{
			return (string)Language.listId["id7520"];
		}
	}

	/// <summary>
	/// AutoHidePanel (id8223) and GlobalMap (id8224) use their own adjacent pair of keys.
	/// </summary>
	public string AutoHidePanel
	{
		get
		{
			return (string)Language.listId["id8223"];
		}
	}

	public string InThisSectionYouCanAdjustYourMostConvenientSetOfNotificationsDividedIntoGroups
	{
		get
		{
			return (string)Language.listId["id7511"];
		}
	}

	public string GlobalMap
	{
		get
		{
			return (string)Language.listId["id8224"];
		}
	}

	public string Turkish
	{
		get
		{
			return (string)Language.listId["id11986"];
		}
	}

	public string ResultsOfBattlesOfYourTroops
	{
		get
		{
			return (string)Language.listId["id7519"];
		}
	}
}
