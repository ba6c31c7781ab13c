/*
 * Shows a tooltip with Text next to this object's UIWidget on press and hides it after five
 * seconds or when a drag starts. The tooltip reference is static, so every Hint component shares
 * one HintBehaviour, and a new press moves it to the new target.
 */
using UnityEngine;

public class Hint : MonoBehaviour
{
	public string TimerName = "hint";
	public string Text = string.Empty;

	private UIWidget _target;
	private static HintBehaviour _hint = null;

	private void Awake()
	{
		_target = GetComponent<UIWidget>();
	}

	private void OnPress(bool isPressed)
	{
		// Nothing is shown without a UIWidget on this object or with empty Text.
		if (_target == null || string.IsNullOrEmpty(Text))
			return;
		if (isPressed)
		{
			if (_hint == null)
				_hint = HintBehaviour.Create(_target, Text);
			else
				_hint.UpdateHint(_target, Text);
			SetHideTime(5f);
		}
	}

	private void HideHint()
	{
		if (_hint == null)
			return;
		HintBehaviour.Hide(_hint);
		_hint = null;
	}

	/// <summary>
	/// Hides hint after some time.
	/// </summary>
	/// <param name="hideTime">Hide time in seconds.</param>
	private void SetHideTime(float hideTime)
	{
		if (hideTime > 0f)
		{
			// The named timer is stopped first, so each press restarts the full five seconds
			// instead of queuing another hide.
			Helper.StopWait(TimerName);
			Helper.Wait(hideTime, HideHint, TimerName);
		}
	}

	private void OnDisable()
	{
		if (_hint == null)
			return;
		Destroy(_hint.gameObject);
	}

	private void OnDragStart()
	{
		if (_hint == null)
			return;
		HintBehaviour.Hide(_hint);
		_hint = null;
	}

}
