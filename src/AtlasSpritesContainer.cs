/*
 * Finds a stored sprite by exact name; Array.Find yields null when none matches.
 */
using System;
using UnityEngine;

public class AtlasSpritesContainer : ScriptableObject
{
	public Sprite[] sprites;

	public Sprite GetSpriteByName(string spriteName)
	{
		return Array.Find(sprites, (Sprite s) => s.name == spriteName);
	}
}
