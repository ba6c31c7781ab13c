/*
 * Builds a building level badge from a level digit sprite and background sprites, stacked through
 * fixed sorting orders.
 */
using Data;
using UnityEngine;
using System.Collections.Generic;

public class ViewLabel : MonoBehaviour
{
	public Sprite RegularBackSprite;
	public Sprite CanUpgradeBackSprite;
	public SpriteRenderer Background;
	public SpriteRenderer UpgradeBackground;
	public SpriteRenderer Digit11;
	public SpriteRenderer Digit21;
	public SpriteRenderer Digit22;
	public List<Sprite> Digits = new List<Sprite>();

	/// <summary>
	/// Digits are drawn at 9001, above the background at 8999 and the upgrade highlight at 9000.
	/// </summary>
	public void Init(int level, bool canUpgrade)
	{
		Digit11.sortingOrder = 9001;
		Digit21.sortingOrder = 9001;
		Digit22.sortingOrder = 9001;

		SetLevel(level);
		SetCanUpgrade(canUpgrade);
	}

	/// <summary>
	/// Only the single-digit renderer is shown, whatever the level.
	/// </summary>
	public void SetLevel(int level)
	{
		Digit21.gameObject.SetActive(false);
		Digit22.gameObject.SetActive(false);
		Digit11.gameObject.SetActive(true);
		FillDigit(Digit11, level);
	}

	public void SetCanUpgrade(bool canUpgrade)
	{
		if (Background == null)
			return;

		Background.sprite = RegularBackSprite;
		Background.sortingOrder = 8999;

		// The highlight sits 35 units above the background.
		UpgradeBackground.sprite = canUpgrade ? CanUpgradeBackSprite : null;
		UpgradeBackground.sortingOrder = 9000;
		UpgradeBackground.transform.localPosition = new Vector3(UpgradeBackground.transform.localPosition.x, Background.transform.localPosition.y + 35f, UpgradeBackground.transform.localPosition.z);
	}

	private void FillDigit(SpriteRenderer sr, int digit)
	{
		// Levels 1 to 21 use Digits at the same index, and any other value uses Digits[22], so the
		// list needs at least 23 entries.
		sr.sprite = (digit >= 1 && digit <= 21) ? Digits[digit] : Digits[22];
	}
}
