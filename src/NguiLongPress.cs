/*
 * On a long press, shows the keyboard wrapper's context menu, and pastes text into this object's
 * UIInputEx. OnPress records the press start time and resets the drag total. OnDrag adds movement
 * only during the first PressTime seconds. On release, the menu opens if the press lasted at least
 * PressTime and moved no more than TouchMovementThreshold. The Paste handler is added in Start and
 * removed in OnDestroy.
 */
using UnityEngine;

public class NguiLongPress : MonoBehaviour
{
    [Range(0f, 2f)]
    public float PressTime = 0.7f;
    [Range(0, 100)]
    public int TouchMovementThreshold = 50;
    private float _pressTime;
    Vector2 _delta;

    private void Start()
    {
        KeyboardWrapper.Instance.Paste += PasteHandler;
    }

    private void OnDestroy()
    {
        KeyboardWrapper.Instance.Paste -= PasteHandler;
    }

    protected virtual void OnSelect(bool select)
    {
        if (!select)
        {
            KeyboardWrapper.Instance.HideContextMenu();
        }
    }

    private void OnPress(bool pressed)
    {
        if (pressed)
        {
            KeyboardWrapper.Instance.HideContextMenu();
            _pressTime = Time.time;
            _delta = Vector2.zero;
            return;
        }

        float pressTime = Time.time - _pressTime;
        if (pressTime < PressTime)
        {
            return;
        }
        // A threshold of zero turns off the movement check.
        if (TouchMovementThreshold != 0 && _delta.magnitude > TouchMovementThreshold)
        {
            return;
        }

        KeyboardWrapper.Instance.ShowContextMenu();
    }

    private void OnDrag(Vector2 delta)
    {
        float pressTime = Time.time - _pressTime;
        if (pressTime >= PressTime)
        {
            return;
        }

        _delta += delta;
    }

    private void PasteHandler(string data)
    {
        if (UICamera.selectedObject != gameObject)
        {
            return;
        }

        var input = GetComponent<UIInputEx>();
        // Pasted text goes only into the selected object's input, and only while its label text is
        // empty.
        if (input && !string.IsNullOrEmpty(input.label.text))
        {
            return;
        }

        if (input)
        {
            input.Insert(data, false);
        }
    }
}
