using UnityEngine;

public class UIChatInput : UIInput
{
    /// <summary>
    /// Global reference to the last or current selection.
    /// </summary>
    protected static UIChatInput _current;

    /// <summary>
    /// The currently selected chat input field.
    /// </summary>
    public static UIChatInput Current
    { get { return _current; } set { if (_current != null) _current.OnDeselectEvent(false); _current = value; } }

    /// <summary>
    /// This only reacts to gaining selection by a new field, so reselecting the same field fires
    /// nothing; the previous field is deselected through Current.
    /// </summary>
    protected override void OnSelect(bool isSelected)
    {
        if (isSelected && _current != this)
        {
            Current = this;
            OnSelectEvent();
        }
    }

    /// <summary>
    /// Clears the static reference so a destroyed field is not kept as Current.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (Current == this)
            Current = null;
    }
}
