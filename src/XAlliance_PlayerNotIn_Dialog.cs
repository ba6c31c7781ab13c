/// <summary>
/// XAlliance_PlayerNotIn_Dialog window class.
/// </summary>
public class XAlliance_PlayerNotIn_Dialog
{
    /// <summary>
    /// Each property here reads Language.listId with a fixed key and casts the result to string;
    /// there is no backing field, so every read repeats the lookup and returns whatever the table
    /// holds at that moment.
    /// </summary>
    public string EditEmblem { get { return((string)Language.listId["id2030"]); } }
    public string ReceivedWhen { get { return((string)Language.listId["id2063"]); } }
    public string Private { get { return((string)Language.listId["id2054"]); } }
    public string Tab_SearchClans { get { return((string)Language.listId["id2042"]); } }
    public string Type { get { return((string)Language.listId["id2051"]); } }
    public string Leader { get { return((string)Language.listId["id2032"]); } }
    public string ChooseClanLanguage { get { return((string)Language.listId["id2024"]); } }
    /// <summary>
    /// The key string, not the property name, decides which text is shown: renaming a property
    /// leaves its text unchanged, while editing the key points it at a different entry.
    /// </summary>
    public string DataClanAreUpdatedEveryHourFoundClan { get { return((string)Language.listId["id2028"]); } }
    public string SubTab_Inbox { get { return((string)Language.listId["id2057"]); } }
    public string ClanNameMax20 { get { return((string)Language.listId["id2026"]); } }
    public string Opened { get { return((string)Language.listId["id2052"]); } }
    public string WithdrawRequest { get { return((string)Language.listId["id2064"]); } }
    public string Tab_Requests { get { return((string)Language.listId["id2041"]); } }
    public string Participants { get { return((string)Language.listId["id2035"]); } }
    public string YouCanCreateYourOwnClan { get { return((string)Language.listId["id2048"]); } }
    /// <summary>
    /// Win_Name is a property name shared by several window classes, but each class passes its own
    /// key, so the same name yields different text per class.
    /// </summary>
    public string Win_Name { get { return((string)Language.listId["id2047"]); } }
    public string SubTab_Outbox { get { return((string)Language.listId["id2056"]); } }
    public string SentWhen { get { return((string)Language.listId["id2061"]); } }
    public string EditClanEmblem { get { return((string)Language.listId["id2029"]); } }
    public string Closed { get { return((string)Language.listId["id2053"]); } }
    public string GeneratesRandomEmblem { get { return((string)Language.listId["id2031"]); } }
    public string Power { get { return((string)Language.listId["id2036"]); } }
    public string ClanIsFull { get { return((string)Language.listId["id2055"]); } }
    public string Tag3To5Symbols { get { return((string)Language.listId["id2043"]); } }
    public string Tab_CreateClan { get { return((string)Language.listId["id2039"]); } }
    public string CreatingClanEmblem { get { return((string)Language.listId["id2027"]); } }
    public string Tongue { get { return((string)Language.listId["id2044"]); } }
    public string ClanDescriptionMax50 { get { return((string)Language.listId["id2025"]); } }
    public string ParameterClanLanguageAllowsYouFindOutMainLanguageOfClan { get { return((string)Language.listId["id2033"]); } }
    /// <summary>
    /// Declaration order has no effect on lookups, since each property reads its own key on its
    /// own.
    /// </summary>
    public string SentWho { get { return((string)Language.listId["id2062"]); } }
}
