using UnityEngine;

/// <summary>
/// Loads prefabs (buildings, the intro, the kingdom map) from the bundles of the files
/// list. Bundles holds the instance.
/// </summary>
public class PrefabsLoader : AssetsLoader<GameObject>
{
}
