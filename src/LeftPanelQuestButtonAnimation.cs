/*
 * Shows the quest button by playing its TweenPosition forward when the left panel raises
 * QuestPopuped, and hides it again QuestShowTime seconds later. Show starts the forward tween and
 * a sound. When the tween finishes, a Hide coroutine waits, then plays the tween in reverse with
 * the same sound.
 */
using System;
using System.Collections;
using System.Timers;
using UnityEngine;
using Timer = System.Timers.Timer;

public class LeftPanelQuestButtonAnimation : MonoBehaviour
{
	/// <summary>
	/// Seconds the button stays out.
	/// </summary>
	private const int QuestShowTime = 10;
	private TweenPosition _tween;

	private bool _isShowed;

	void Start()
	{
		_tween = GetComponent<TweenPosition>();
		// Called after both forward and reverse playback, so it depends on the _isShowed flag.
		_tween.AddOnFinished(OnTweenFinished);

		Ngui.gui.LeftPanel.QuestPopuped += LeftPanelOnQuestPopuped;
	}

	private void LeftPanelOnQuestPopuped(object sender, EventArgs eventArgs)
	{
		Show(0.5f);
	}

	public void Show(float startDelay = 0)
	{
		if (_tween == null)
			return;

		// A repeated Show while the button is out only resets the countdown.
		if (_isShowed)
		{
			OnTweenFinished();
			return;
		}

		_isShowed = true;
		_tween.delay = startDelay;
		_tween.PlayForward();

		SoundManager.Instance.PlaySoundByName("paper_scroll");
	}

	private void OnTweenFinished()
	{
		if (!_isShowed)
			return;

		// Stops any earlier Hide, so repeated calls leave a single countdown.
		StopAllCoroutines();
		StartCoroutine(Hide());
	}

	IEnumerator Hide()
	{
		if (_tween == null)
			yield break;

		yield return new WaitForSeconds(QuestShowTime);

		SoundManager.Instance.PlaySoundByName("paper_scroll");
		_tween.PlayReverse();

		// Set false before the reverse tween ends, so its finished callback does nothing.
		_isShowed = false;
	}
}
