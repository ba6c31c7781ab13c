/*
 * Experience bar that keeps the base preferred size unchanged.
 */
using UnityEngine;

namespace Veltelix
{
public class HeroExpBarControl : global::HeroExpBarControl
{
public HeroExpBarControl()
{
}

public override Point PreferableSize
{
get
{
return base.PreferableSize;
}
}
}
}
