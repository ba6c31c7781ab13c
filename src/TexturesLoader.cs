using UnityEngine;

/// <summary>
/// Loads textures from the bundles of the files
/// list. Bundles holds the instance.
/// </summary>
public class TexturesLoader : AssetsLoader<Texture2D>
{
}
