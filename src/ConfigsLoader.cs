using UnityEngine;

/// <summary>
/// Loads configs and texts (the dictionary, the language texts, the city skins) from the bundles
/// of the files list. Bundles holds the instance.
/// </summary>
public class ConfigsLoader : AssetsLoader<TextAsset>
{
}
