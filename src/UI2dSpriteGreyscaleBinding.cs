/*
 * Greys out a UI2DSprite when the bound bool is true by switching it to the Unlit/BW shader, and
 * restores Unlit/Transparent Colored when false.
 */
using EZData;
using UnityEngine;

public class UI2dSpriteGreyscaleBinding : NguiBooleanBinding
{
	public UI2DSprite sprite;

	protected override void ApplyNewValue(bool value)
	{
		// Falls back to this object's own UI2DSprite. If there is none, nothing is changed.
		if (sprite == null)
		{
			sprite = GetComponent<UI2DSprite>();
		}

		if (sprite == null)
			return;


		Shader shader = value ? Shader.Find("Unlit/BW") : Shader.Find("Unlit/Transparent Colored");
		sprite.shader = shader;
	}
}
