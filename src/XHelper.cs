/// <summary>
/// XHelper window class.
/// </summary>
public class XHelper
{
    /// <summary>
    /// Both properties fetch their text from Language.listId by key on every read, with no caching.
    /// </summary>
    public string MyJarlToProduceThisActionYouMustFirstFulfillAllAboveRequirements { get { return((string)Language.listId["id6006"]); } }
    public string YouAreCurrentlyCompletingThisQuest { get { return((string)Language.listId["id11984"]); } }
}
