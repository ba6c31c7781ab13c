/*
 * Marks where one background tile goes: GetInfo snapshots the chosen tile name, its enum value and
 * the current world position, from which CityViewImpl builds and places a renderer.
 */
using UnityEngine;

public class CityViewSpriteProxy : MonoBehaviour
{
    public SpriteNames spriteName;
    public bool showDebugSize = true;

    public Info GetInfo()
    {
        return new Info()
        {
            sprite = spriteName.ToString(),
            spriteCount = (int) spriteName,
            pos = transform.position
        };
    }

    public struct Info
    {
        public string sprite;
        public int spriteCount;
        public Vector3 pos;
    }

    /// <summary>
    /// Values run from 0 to 13 and serve as indexes into the loaded sprites, so entries must stay
    /// in the same order as the map path list.
    /// </summary>
    public enum SpriteNames
    {
        City_Map_BL,
        City_Map_BR,
        City_Map_TL,
        City_Map_TR,
        City_Map_L0,
        City_Map_L1,
        City_Map_L2,
        City_Map_L3,
        City_Map_L4,
        City_Map_R0,
        City_Map_R1,
        City_Map_R2,
        City_Map_R3,
        City_Map_R4
    }
}
