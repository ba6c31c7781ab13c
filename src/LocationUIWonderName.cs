/*
 * Reuses the alliance-name label unchanged under its own component type.
 */
using UnityEngine;

public class LocationUIWonderName : LocationUINotUserName
{
}
