/*
 * OutdoorMapControl with no changes of its own, so hide and show both target the origin.
 */
using UnityEngine;

public class WidgetControl : OutdoorMapControl 
{
}
