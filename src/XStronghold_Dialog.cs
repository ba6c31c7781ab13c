/// <summary>
/// Supplies the stronghold dialog's labels and messages as read-only properties. Each property
/// reads a fixed Language.listId key and casts it to string on every access. The instance keeps no
/// state, so the texts always reflect the table's current contents.
/// </summary>
public class XStronghold_Dialog
{
	/// <summary>
	/// The 20 in the name appears only in the text stored under id2510; this class enforces no
	/// length and simply returns that text.
	/// </summary>
	public string MaxLengthOfCityName20symbols => (string)Language.listId["id2510"];

	public string Tab_Info => (string)Language.listId["id2421"];

	public string HelpWithResources => (string)Language.listId["id2687"];

	public string PlayerHas => (string)Language.listId["id2511"];

	public string WithHelpOfItemNYouAtAnyMomentCanChangeYourIcon => (string)Language.listId["id3146"];

	public string Buildings => (string)Language.listId["id2512"];

	public string NameOnFacebook => (string)Language.listId["id3154"];

	public string LevelOfStronghold => (string)Language.listId["id2432"];

	/// <summary>
	/// The three Connected_Win_Name_ variants (icon id3145, name id3144, city name id3147) and the
	/// plain Connected_Win_Name (id2508) are four separate table entries.
	/// </summary>
	public string Connected_Win_Name_ChangeIcon => (string)Language.listId["id3145"];

	public string WithHelpOfItemNYouAtAnyMomentCanChangeYourName => (string)Language.listId["id3143"];

	public string Economic => (string)Language.listId["id12346"];

	public string AttackCityLvlLessSix => (string)Language.listId["id12535"];

	public string ProductionOfResources => (string)Language.listId["id2438"];

	public string Reinforcements => (string)Language.listId["id2818"];

	public string AttentionForItemNoviceRelocation => (string)Language.listId["id8166"];

	public string WithHelpOfItemNYouAtAnyTimeCanChangeNameOfYourCity => (string)Language.listId["id3149"];

	public string Connected_Win_Name => (string)Language.listId["id2508"];

	public string AttackForStatistics => (string)Language.listId["id11590"];

	public string Tab_Profile => (string)Language.listId["id2422"];

	public string Alliance => (string)Language.listId["id2434"];

	public string AtThisMomentYouArentInClan => (string)Language.listId["id3150"];

	public string Espionage => (string)Language.listId["id2514"];

	public string Resources => (string)Language.listId["id2898"];

	public string Connected_Win_Name_ChangeName => (string)Language.listId["id3144"];

	/// <summary>
	/// EnterNewNameOfCityUpTo20Symbols (id3148) and EnterNewNameUpTo20Symbols (id3142) are separate
	/// prompts, so using the wrong property shows the other prompt's text.
	/// </summary>
	public string EnterNewNameOfCityUpTo20Symbols => (string)Language.listId["id3148"];

	public string Defense => (string)Language.listId["id2686"];

	public string LevelOfHero => (string)Language.listId["id5884"];

	public string Miscellaneous => (string)Language.listId["id2897"];

	public string Connected_Win_Name_ChangeCityName => (string)Language.listId["id3147"];

	public string Coordinates => (string)Language.listId["id2431"];

	public string NameOfCity => (string)Language.listId["id2509"];

	public string Tab_Statistics => (string)Language.listId["id2423"];

	public string City => (string)Language.listId["id2430"];

	public string Researches => (string)Language.listId["id2513"];

	public string Power => (string)Language.listId["id2424"];

	public string DaysInGame => (string)Language.listId["id2425"];

	public string Lazaret => (string)Language.listId["id7715"];

	public string Name => (string)Language.listId["id3153"];

	public string Hero => (string)Language.listId["id2433"];

	public string Common => (string)Language.listId["id2685"];

	public string Bonuses => (string)Language.listId["id2439"];

	public string NumberPerHour => (string)Language.listId["id2577"];

	public string Military => (string)Language.listId["id2684"];

	public string EnterNewNameUpTo20Symbols => (string)Language.listId["id3142"];
}
