/*
 * Holds one shared read-only Color, MarkerColor, for other code.
 */
using UnityEngine;

namespace Veltelix
{
    public static class NGUITextConst
    {
        public static readonly Color MarkerColor = new Color(0.945f, 0.949f, 0.91f);
    }
}
