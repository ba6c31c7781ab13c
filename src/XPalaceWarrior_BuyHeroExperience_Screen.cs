/// <summary>
/// XPalaceWarrior_BuyHeroExperience_Screen window class.
/// </summary>
public class XPalaceWarrior_BuyHeroExperience_Screen
{
    /// <summary>
    /// Each read looks up the key in Language.listId afresh and casts the entry to string.
    /// </summary>
    public string PlayerHas { get { return((string)Language.listId["id2646"]); } }
    public string Win_Name { get { return((string)Language.listId["id2645"]); } }
}
