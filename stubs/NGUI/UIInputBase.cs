// Stand-in for NGUI: UIInputBase, the text field UIInput and UIInputEx derive from. It holds its
// value and caret, shows the value on its label, keeps the selected field, and fires its events;
// no keyboard is read.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIInputBase : MonoBehaviour
{
	/// <summary>The field whose onChange is firing.</summary>
	public static UIInputBase current;

	/// <summary>The field that has the input focus.</summary>
	public static UIInputBase selection;

	public UILabelBase label;

	/// <summary>Most characters the value takes; 0 means no limit.</summary>
	public int characterLimit = 0;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	public event EventHandler Changed;
	public event EventHandler InputSelected;
	public event EventHandler InputDeselected;

	[SerializeField] protected string mValue = "";
	protected int mCaret = 0;

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (mValue == v) return;
			mValue = v;
			mCaret = v.Length;
			UpdateLabel();
			Change();
		}
	}

	protected virtual void Awake()
	{
		if (label == null) label = GetComponentInChildren<UILabelBase>();
	}

	void UpdateLabel()
	{
		if (label == null) label = GetComponentInChildren<UILabelBase>();
		if (label != null) label.text = mValue;
	}

	void Change()
	{
		if (current == null)
		{
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
		if (Changed != null) Changed(this, EventArgs.Empty);
	}

	/// <summary>Inserts the text at the caret, within the character limit; the caret moves past it.
	/// With updateFromLabel the value is first read back from the label the player edits.</summary>
	public void Insert(string text, bool updateFromLabel = true)
	{
		if (string.IsNullOrEmpty(text)) return;
		if (updateFromLabel && label != null && label.text != mValue)
		{
			mValue = label.text;
			mCaret = mValue.Length;
		}
		int caret = Mathf.Clamp(mCaret, 0, mValue.Length);
		if (characterLimit > 0)
		{
			int room = characterLimit - mValue.Length;
			if (room <= 0) return;
			if (text.Length > room) text = text.Substring(0, room);
		}
		mValue = mValue.Insert(caret, text);
		mCaret = caret + text.Length;
		UpdateLabel();
		Change();
	}

	/// <summary>Inserts the text at the caret with a space before and after it where the
	/// neighbouring character is not already a space. The caret blink's time offset
	/// (updateTimeOffset) is not kept by the stand-in, which shows no caret.</summary>
	public void InsertWithSpacing(string text, bool updateFromLabel, bool updateTimeOffset)
	{
		if (updateFromLabel && label != null && label.text != mValue)
		{
			mValue = label.text;
			mCaret = mValue.Length;
		}
		int caret = Mathf.Clamp(mCaret, 0, mValue.Length);
		if (caret > 0 && !char.IsWhiteSpace(mValue[caret - 1])) text = " " + text;
		if (caret >= mValue.Length || !char.IsWhiteSpace(mValue[caret])) text = text + " ";
		Insert(text, false);
	}

	public bool IsSelectionAtEnd()
	{
		return mCaret >= mValue.Length;
	}

	/// <summary>The caret's place in the label's space.</summary>
	public Vector2 GetSelectionPosition()
	{
		if (label == null) return Vector2.zero;
		return label.GetCharacterPosition(mCaret);
	}

	/// <summary>Called when the field gains or loses the focus.</summary>
	protected virtual void OnSelect(bool isSelected)
	{
		if (isSelected) OnSelectEvent();
		else OnDeselectEvent(true);
	}

	/// <summary>Gives the field the focus and fires InputSelected.</summary>
	public void OnSelectEvent()
	{
		if (selection == this) return;
		if (selection != null) selection.OnDeselectEvent(false);
		selection = this;
		mCaret = mValue.Length;
		UICamera.selectedObject = gameObject;
		if (InputSelected != null) InputSelected(this, EventArgs.Empty);
	}

	/// <summary>Takes the focus from the field and fires InputDeselected.</summary>
	public void OnDeselectEvent(bool fromFocusChange)
	{
		if (selection != this) return;
		selection = null;
		if (!fromFocusChange && UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
		if (InputDeselected != null) InputDeselected(this, EventArgs.Empty);
	}

	protected virtual void OnDestroy()
	{
		if (selection == this) selection = null;
	}
}
