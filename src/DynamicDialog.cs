/*
 * Base dialog panel that sizes itself inside PanelManager's rect and slides its clip region when
 * the on-screen keyboard shows or hides. SetPositionAndRect parents the dialog under PanelsRoot
 * and fills a zero width or height from the chosen rect. It sets the clip region's y unless a
 * keyboard animation is running. CreateControls subscribes to KeyboardWrapper.VisibleChanged,
 * whose handler restarts a coroutine that eases baseClipRegion.y toward a target each frame. Clean
 * unsubscribes and stops that coroutine. Open and close use DialogTweener, except an immediate
 * open.
 */
using System;
using System.Collections;
using UnityEngine;

public class DynamicDialog : DynamicPanel
{
	public DynamicDialog(string prefabName = null, Point p = null) : base(prefabName)
	{
		if (string.IsNullOrEmpty(prefabName))
		{
			this.PrefabName = "EmptyDialog";
		}
		// A missing size falls back to new Point(); a zero X or Y is later filled from the rect in
		// SetPositionAndRect.
		this._size = ((!(p != null)) ? new Point() : p);
	}

	public override Transform ContentTransform
	{
		get
		{
			// Content goes under "window/background" if the prefab has it, else under a top-level
			// "background"; the result is null if neither exists.
			Transform transform = base.Instance.transform.Find("window/background");
			if (!transform)
			{
				transform = base.Instance.transform.Find("background");
			}
			return transform;
		}
	}

	public override Point PreferableSize
	{
		get
		{
			return this._size;
		}
	}

	public override void SetPositionAndRect(int x, int y, int w, int h, bool update = true)
	{
		if (!base.Instance)
		{
			return;
		}
		// flag is true when this dialog is active and the keyboard is up; the full rect is then
		// used, as it also is when _useFullRect is set.
		bool flag = PanelManager.Instance.ActivePanel == this && KeyboardWrapper.Instance.IsVisible;
		Rect rect = (!flag && !this._useFullRect) ? PanelManager.Instance.PanelRect : PanelManager.Instance.FullRect;
		base.Instance.transform.parent = PanelManager.Instance.PanelsRoot;
		base.Instance.transform.localPosition = new Vector3((float)x, 0f);
		base.Instance.transform.localScale = Vector3.one;
		this.UIPanel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
		Point preferableSize = this.PreferableSize;
		// Zero means stretch: PreferableSize (566, 0) on a 720-high rect gives a 566 by 720 clip
		// region.
		if (preferableSize.X == 0)
		{
			preferableSize.X = (int)rect.width;
		}
		if (preferableSize.Y == 0)
		{
			preferableSize.Y = (int)rect.height;
		}
		float num = 0f;
		// While the keyboard coroutine runs, the current y is kept so a layout pass does not jump
		// the dialog mid-animation.
		if (this._keyboardChangeCoroutine != null)
		{
			num = this.UIPanel.baseClipRegion.y;
		}
		else if (flag)
		{
			// Rect height 720 with a 600-pixel keyboard at scale 2 gives -(720 - 300) / 2 = -210.
			num = -(rect.height - (float)KeyboardWrapper.Instance.KeyboardHeight / PanelManager.Instance.Scale) / 2f;
		}
		else
		{
			// Rect height 720 with yMin 40 gives -360 + 40 = -320.
			num = -rect.height / 2f + rect.yMin;
		}
		// The int cast truncates toward zero, so -210.5 becomes -210.
		this.UIPanel.baseClipRegion = new Vector4(0f, (float)((int)num), (float)preferableSize.X, (float)preferableSize.Y);
	}

	public override void Clean()
	{
		base.Clean();
		KeyboardWrapper.Instance.VisibleChanged -= this.KeyboardVisibleChangedHandler;
		if (this._keyboardChangeCoroutine != null)
		{
			PanelManager.Instance.StopCoroutine(this._keyboardChangeCoroutine);
		}
		this._keyboardChangeCoroutine = null;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		KeyboardWrapper.Instance.VisibleChanged += this.KeyboardVisibleChangedHandler;
	}

	private void KeyboardVisibleChangedHandler(bool v)
	{
		// A keyboard shown while another panel is active is ignored; a hide is always handled, so
		// a dialog moved earlier comes back.
		if (v && PanelManager.Instance.ActivePanel != this)
		{
			return;
		}
		if (this._keyboardChangeCoroutine != null)
		{
			// Only one animation runs at a time: a new change stops the old one, and the new one
			// starts from the current y.
			PanelManager.Instance.StopCoroutine(this._keyboardChangeCoroutine);
		}
		this._keyboardChangeCoroutine = this.KeyboardChangeCoroutine2(v);
		PanelManager.Instance.StartCoroutine(this._keyboardChangeCoroutine);
	}

	private IEnumerator KeyboardChangeCoroutine2(bool keyboardVisible)
	{
		// keyboardCheck counts the frames the reported keyboard height must stay unchanged and
		// non-zero before a show animation may finish; a hide needs no such wait.
		int keyboardCheck = (!keyboardVisible) ? 0 : 10;
		int keyboardHeight = 0;
		float moveSpeed = (float)Screen.height / PanelManager.Instance.Scale;
		Rect panelRect = (!keyboardVisible) ? PanelManager.Instance.PanelRect : PanelManager.Instance.FullRect;
		for (;;)
		{
			yield return null;
			// Keeps waiting until the dialog is created; stops for good once it is cleaning or its
			// instance is gone.
			if (!base.IsCreated)
			{
				continue;
			}
			if (base.IsCleaning || !base.Instance)
			{
				yield break;
			}
			if (keyboardVisible && keyboardCheck != 0)
			{
				int currentKeyboardHeight = KeyboardWrapper.Instance.KeyboardHeight;
				// A change, or a height still 0, resets the count to 10. For heights 0, 500, 500,
				// … the count reaches 0 ten frames after 500 first appears.
				if (keyboardHeight != currentKeyboardHeight || keyboardHeight == 0)
				{
					keyboardCheck = 10;
					keyboardHeight = currentKeyboardHeight;
				}
				else
				{
					keyboardCheck--;
				}
			}
			// The target is (-height + keyboardHeight/scale) / 2 with the keyboard and (-height +
			// yMin) / 2 without it. Height 720 with a 600-pixel keyboard at scale 2 gives (-720 +
			// 300) / 2 = -210.
			float targetY = -panelRect.height;
			if (keyboardVisible)
			{
				targetY += (float)keyboardHeight / PanelManager.Instance.Scale;
			}
			else
			{
				targetY += panelRect.yMin;
			}
			targetY /= 2f;
			Vector4 baseClipRegion = this.UIPanel.baseClipRegion;
			baseClipRegion.y = Helper.Lerp(baseClipRegion.y, targetY, moveSpeed);
			this.UIPanel.baseClipRegion = baseClipRegion;
			// Ends only when y has reached the target and, for a shown keyboard, its height has
			// settled.
			if (Mathf.Approximately(baseClipRegion.y, targetY) && keyboardCheck == 0)
			{
				break;
			}
		}
		// Clearing the field gives control of y back to SetPositionAndRect.
		this._keyboardChangeCoroutine = null;
	}

	public override void OpenTween(Action<DynamicControl> action = null, bool immidiately = false)
	{
		// An immediate open shows the dialog with no tween and leaves _tweener unchanged.
		if (immidiately)
		{
			return;
		}
		this._tweener = ControlTweener.Show<DialogTweener>(this, action);
	}

	public override void CloseTween(Action<DynamicControl> action)
	{
		// Any running tween is stopped first, so open and close animations never overlap.
		if (this._tweener != null)
		{
			this._tweener.Stop();
		}
		this._tweener = null;
		this._tweener = ControlTweener.Hide<DialogTweener>(this, action);
	}

	private IEnumerator _keyboardChangeCoroutine;

	protected Point _size;

	protected bool _useFullRect;
}
