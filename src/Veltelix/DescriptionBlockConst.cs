/*
 * Layout constants for description blocks: the description position, icon sizes for normal and
 * research icons, and hex colors for teleport text and items.
 */
using UnityEngine;

namespace Veltelix
{
    public class DescriptionBlockConst
    {
        public static readonly Vector2 DescriptionPos = new Vector2(115, -92);
        public static readonly Point IconSize = new Point(252, 252);
        public static readonly Point ResearchIconSize = new Point(242, 242);
    }

    public class DescriptionTeleportBlockConst
    {
        public const string TextColor = "461E1A";
        public const string ItemColor = "6b3005";
    }
}
