/*
 * When the game stops during a view switch, starts a coroutine on CloseChangeScreenAnimation, then
 * runs the base stop handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ViewSwitcherImpl : ViewSwitcher
{
	protected override void GameStoppedHandler()
	{
		if (IsSwitching)
		{
			// StartCoroutine runs the coroutine up to its first yield, so
			// CloseChangeScreenAnimation is called before base.GameStoppedHandler.
			StartCoroutine(HideCloudsCoroutine());
		}

		base.GameStoppedHandler();
	}

	private IEnumerator HideCloudsCoroutine()
	{
		yield return Instance.CloseChangeScreenAnimation();
	}
}
