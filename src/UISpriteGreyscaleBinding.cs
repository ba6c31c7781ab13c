/*
 * Switches a UISprite to the Unlit/BW1 shader when the bound bool is true, and to
 * Unlit/Transparent Colored when false.
 */
using EZData;
using UnityEngine;

public class UISpriteGreyscaleBinding : NguiBooleanBinding
{
	public UISprite sprite;

	protected override void ApplyNewValue(bool value)
	{
		// Uses the UISprite on this object when none is assigned. If neither exists, the call does
		// nothing.
		if (sprite == null)
		{
			sprite = GetComponent<UISprite>();
		}

		if (sprite == null)
			return;


		Shader shader = value ? Shader.Find("Unlit/BW1") : Shader.Find("Unlit/Transparent Colored");
		sprite.shader = shader;
	}
}
