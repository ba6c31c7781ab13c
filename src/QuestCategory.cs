/// <summary>
/// The category of a quest, the dictionary's "category" number; it indexes the category names of
/// Language.Quests_Dialog.QuestsCategory.
/// </summary>
public enum QuestCategory
{
    Battle,
    Construct,
    Craft,
    Other,
    Production,
    Research,
    Train,
    Undefined
}
