/*
 * Receives NGUI click and drag messages on its object and invokes the matching action when one is
 * set and enabled.
 */
using System;
using UnityEngine;

[Serializable]
public class HintOnActionBinding : MonoBehaviour
{
	private void OnClick()
	{
		if (OnClickAction != null && ClickEnabled)
		{
			OnClickAction();
		}
	}
	private void OnDrag()
	{
		if (OnDragAction != null && DragEnabled)
		{
			OnDragAction();
		}
	}

	public Action OnClickAction;

	public Action OnDragAction;

	public bool DragEnabled = true;
		
	public bool ClickEnabled = true;
}
