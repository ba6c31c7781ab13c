using UnityEngine;

/// <summary>
/// Loads sounds from the bundles of the files
/// list. Bundles holds the instance.
/// </summary>
public class SoundsLoader : AssetsLoader<AudioClip>
{
}
