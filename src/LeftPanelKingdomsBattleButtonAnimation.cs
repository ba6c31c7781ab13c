/*
 * Slides a button in with TweenPosition when the left panel raises KingdomsBattlePopuped, and
 * slides it back after KingdomsShowTime seconds. Show plays the tween forward. When it finishes,
 * OnTweenFinished starts the Hide coroutine, which waits, plays a sound and reverses the tween.
 */
using System;
using System.Collections;
using System.Timers;
using UnityEngine;
using Timer = System.Timers.Timer;

public class LeftPanelKingdomsBattleButtonAnimation : MonoBehaviour
{
	/// <summary>
	/// Seconds the button stays shown before it slides back.
	/// </summary>
	private const int KingdomsShowTime = 10;
	private TweenPosition _tween;

	private bool _isShowed;

	void Start()
	{
		_tween = GetComponent<TweenPosition>();
		// The finished callback fires after both forward and reverse playback. The _isShowed check
		// tells the two apart.
		_tween.AddOnFinished(OnTweenFinished);

		Ngui.gui.LeftPanel.KingdomsBattlePopuped += LeftPanelOnKingdomsBattlePopupedPopuped;
	}

	private void LeftPanelOnKingdomsBattlePopupedPopuped(object sender, EventArgs eventArgs)
	{
		Show(0.5f);
	}

	public void Show(float startDelay = 0)
	{
		if (_tween == null)
			return;

		// Calling Show while the button is already shown only restarts the hide countdown.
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

		// Cancels a pending Hide, so only one countdown runs at a time.
		StopAllCoroutines();
		StartCoroutine(Hide());
	}

	IEnumerator Hide()
	{
		if (_tween == null)
			yield break;

		yield return new WaitForSeconds(KingdomsShowTime);

		SoundManager.Instance.PlaySoundByName("paper_scroll");
		_tween.PlayReverse();

		// Cleared right after PlayReverse, so the reverse tween's finished callback returns
		// without starting another Hide.
		_isShowed = false;
	}
}
