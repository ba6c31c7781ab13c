/*
 * Extends the sprite binding so that each sprite change, through Helper.Wait1Frame, moves the hero
 * image horizontally by a fraction of half the widget width. It also restarts the wait animation
 * at the opposite offset.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class HeroSkinAligner : Ngui2DSpriteBinding
{
	public Transform HeroImageTransform;
	public float centerOffset = 0.10745f;

	protected override void SetSprite()
	{
		base.SetSprite();
		Helper.Wait1Frame(ChangeHeroPosition, null);
	}

	private void ChangeHeroPosition()
	{
		if (HeroImageTransform == null)
			return;

		// Example: a width of 500 gives x = 250 * 0.10745 = 26.8625, and the wait animation
		// position becomes -26.8625.
		this.HeroImageTransform.transform.localPosition = new Vector3(
			Widget.width / 2 * centerOffset,
			this.HeroImageTransform.transform.localPosition.y,
			this.HeroImageTransform.transform.localPosition.z);

		this.WaitAnimationPosition = new Vector2(-(Widget.width / 2) * centerOffset, 0f);

		StopWaitAnimation();
		StartWaitAnimation();
	}
}
