/*
 * Vertical layout that defaults to a centre anchor and is built on the EmptyControl prefab.
 */
using UnityEngine;

namespace Veltelix
{
    public class VerticalLayout : global::VerticalLayout
    {
           public VerticalLayout(VerticalAnchor anchor = VerticalAnchor.Center)
            : base(anchor, "EmptyControl")
        {
            }
    }
}
