/*
 * On a click, converts the current touch position to world space, asks the label for the Point at
 * that spot and invokes the bound command with it.
 */
using UnityEngine;

public class UILabelElementClick : NguiCommandBinding
{
    #region Private fields
    private UILabelBase _label;
    #endregion

    #region Overrides of NguiBinding
    public override void Start()
    {
        _label = GetComponent<UILabelBase>();
        base.Start();
    }
    #endregion

    #region Event handlers
    void OnClick()
    {
        // The click is ignored when no command is bound, no label component exists, the touch
        // cannot be found or no point lies under it.
        if (_command == null || !_label)
        {
            return;
        }

        var touch = UICamera.GetTouch(UICamera.currentTouchID);
        if (touch == null)
        {
            return;
        }

        var pos = UICamera.currentCamera.ScreenToWorldPoint(touch.pos);

        Point point = _label.GetPointAtPosition(pos);
        if(point == null)
        {
            return;
        }

        _command.DynamicInvoke(point);
    }
    #endregion
}
