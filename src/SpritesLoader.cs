using UnityEngine;

/// <summary>
/// Loads sprites from the bundles of the files
/// list. Bundles holds the instance.
/// </summary>
public class SpritesLoader : AssetsLoader<Sprite>
{
}
