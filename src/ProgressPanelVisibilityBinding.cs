/*
 * Drives a ProgressPanel from an items-source binding: any insert expands the panel, a clear hides
 * it, and a removal hides it only when ItemsCount reads 1 at callback time. Awake throws if no
 * ProgressPanel is on the same object. Reordering leaves the panel unchanged.
 */
using UnityEngine;

public class ProgressPanelVisibilityBinding : NguiItemsSourceBinding
{
    private ProgressPanel _progressPanel;

    public override void Awake()
    {
        base.Awake();
        _progressPanel = GetComponent<ProgressPanel>();
        if (_progressPanel == null)
        {
            throw new UnityEngine.MissingComponentException(string.Format("ProgressPanel component is missing in {0}", name));
        }
    }

    protected override void OnItemInsert(int position, EZData.Context item)
    {
        _progressPanel.Expand();
    }

    protected override void OnItemRemove(int position)
    {
        // With any other count the panel stays in its current state.
        if (_collection.ItemsCount == 1)
        {
            _progressPanel.Hide();
        }
    }

    protected override void OnItemsClear()
    {
        _progressPanel.Hide();
    }

    protected override void OnItemsReorderChange()
    {
    }
}
