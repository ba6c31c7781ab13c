/*
 * Sets RewardVisible true or false on Ngui.gui.NewHeroLevel, cast to NewHeroLevelPanel.
 */
using Veltelix;
using UnityEngine;

public class NewLevelIconsSwitcher : MonoBehaviour
{
	public void ShowIcons()
	{
		(Ngui.gui.NewHeroLevel as NewHeroLevelPanel).RewardVisible = true;
	}

	public void HideIcons()
	{
		(Ngui.gui.NewHeroLevel as NewHeroLevelPanel).RewardVisible = false;
	}
}
