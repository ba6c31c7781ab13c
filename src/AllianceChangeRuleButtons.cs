/*
 * Provides the Save and Cancel button row for alliance rule editing, raising the matching event on
 * click when it has subscribers. Its preferred height grows by the on-screen keyboard height. Each
 * frame, it asks the parent panel to lay out again when that height has changed.
 */
using UnityEngine;

public class AllianceChangeRuleButtons : DynamicControl
{
    private readonly int _height;
    private float _lastHeight;

    public AllianceChangeRuleButtons(int height = 83)
        : base("AlliancePanel/Rules/AllianceChangeRuleButtons")
    {
        _height = height;
    }

    public event EmptyHandler Save;

    public event EmptyHandler Cancel;

    public void SaveClick()
    {
        if (Save != null)
        {
            Save();
        }
    }

    public void CancelClick()
    {
        if (Cancel != null)
        {
            Cancel();
        }
    }
    public override Point PreferableSize
    {
        get
        {
            // Keyboard height is divided by the panel scale to get layout units; e.g. the default
            // 83 with a 400-pixel keyboard at scale 2 gives 283.
            int preferedHeight = _height + (int)(KeyboardWrapper.Instance.KeyboardHeight / PanelManager.Instance.Scale);
            return new Point(0, preferedHeight);
        }
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        if (ParentPanel == null || Instance == null)
        {
            return;
        }
        int height = PreferableSize.Y;
        // The parent re-lays out only when the height differs from the last value seen, not on
        // every frame.
        if (Mathf.Approximately(height, _lastHeight))
        {
            return;
        }
        _lastHeight = height;
        ParentPanel.Update();
    }    
}
