/// <summary>
/// A branch of the research tree, the dictionary's "researchClass" number; it indexes
/// Language.Researches_Dialog.ResearchClassName. The branches are named by number and by what they
/// hold (ResearchClassListItem and ResearchTreeContent pair them by picture). Unknown, as a filter,
/// is no branch.
/// </summary>
public enum ResearchClass
{
    None = 0,
    _1 = 1,
    _2 = 2,
    _3 = 3,
    _4 = 4,
    _5 = 5,
    ResourcesResearch = _1,
    ForcesResearch = _2,
    LearningResearch = _3,
    SpyResearch = _4,
    HeroResearch = _5,
    AdvancedTechnologies = _1,
    Unknown = None
}
