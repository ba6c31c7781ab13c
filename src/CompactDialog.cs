/*
 * Dialog whose width is 566 and whose height is the sum of the preferred heights of the controls
 * registered through AddCompactControl. Each UpdateControls recomputes that height and then
 * repositions the dialog. A visibility change on any registered control triggers Update unless the
 * dialog is being cleaned. The registry is emptied, with its handlers detached, both on creation
 * and on Clean.
 */
using System.Collections.Generic;


public class CompactDialog : DynamicDialog
{
    protected Point _compactSize = new Point(566, 0);
    private readonly List<DynamicControl> _compactList = new List<DynamicControl>();

    /// <summary>
    /// A null or empty prefab name falls back to "EmptyDialogWithShading".
    /// </summary>
    public CompactDialog(string prefabName = null)
        : base(!string.IsNullOrEmpty(prefabName) ? prefabName : "EmptyDialogWithShading")
    {}

    public override Point PreferableSize
    {
        get { return _compactSize; }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        ClearCompactList();
    }

    public override void Clean()
    {
        ClearCompactList();
        base.Clean();
    }

    #region Utility

    protected DynamicControl AddCompactControl(DynamicControl control)
    {
        // Null returns null. A control that is already registered is returned as is, without a
        // second handler.
        if (control == null)
            return null;

        if (_compactList.Contains(control))
            return control;

        _compactList.Add(control);
        control.OnVisibleChanged += VisibleChangedHandler;

        return control;
    }

    protected void CalculateCompact()
    {
        // Hidden controls and zero or negative heights are skipped. For example, visible heights
        // 30, 3 and 120 plus a hidden 50 give 153.
        _compactSize.Y = 0;

        foreach (DynamicControl control in _compactList)
        {
            if (control.Visible == false)
                continue;

            Point size = control.PreferableSize;

            if (size.Y > 0)
            {
                _compactSize.Y += size.Y;
            }
        }
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();
        CalculateCompact();
        UpdatePosition();
    }

    protected void ClearCompactList()
    {
        for (int i = 0; i < _compactList.Count; i++)
        {
            // Handlers are detached before clearing, so removed controls no longer trigger Update.
            _compactList[i].OnVisibleChanged -= VisibleChangedHandler;
        }
        _compactList.Clear();
    }

    void VisibleChangedHandler(DynamicControl control)
    {
        if (IsCleaning == false)
        {
            Update();
        }
    }
    #endregion
}
