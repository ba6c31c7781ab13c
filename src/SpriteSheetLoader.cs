using UnityEngine;

/// <summary>
/// Loads sprite sheets (animations and atlases) from the bundles of the files
/// list. Bundles holds two, Animations and Atlases.
/// </summary>
public class SpriteSheetLoader : AssetsLoader<Sprite[]>
{
}
