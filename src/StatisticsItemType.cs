/// <summary>
/// An item of the city's statistics screens: a resource, a kind of military, or another total.
/// </summary>
public enum StatisticsItemType
{
    Food,
    Silver,
    Wood,
    Stone,
    Metal,
    Attack,
    Defence,
    Spy,
    Reinforce,
    Common,
    Hero,
    Buildings,
    Research,
    Power,
    ResourcesHelp,
    GrabResources
}
