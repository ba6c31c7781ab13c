/// <summary>
/// Tabs container for castle statistics; it differs from TabsContainer only in its default prefab
/// path.
/// </summary>
public class StatisticTabsContainer : TabsContainer
{
    public StatisticTabsContainer(string prefabName = "BuildingsPanel/Castle/StatisticTabsContainer",
        string buttonPrefabName = null)
        : base(prefabName, buttonPrefabName)
    {
    }
}
