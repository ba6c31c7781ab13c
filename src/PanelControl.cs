/*
 * Keeps at most one panel open through the static CurrentPanel. Showing a panel makes it current
 * and hides the previous one, and hiding the current panel clears it. After each change the
 * input-block flag is copied from the current panel and the static show or hide event is raised.
 */
using System;
using UnityEngine;

public class PanelControl : Control 
{
    #region Control Properties
    public bool BlockInputController { get; protected set; }
    #endregion

    #region Static fields
    public static PanelControl CurrentPanel = null;
    #endregion

    #region Static method
    public static bool IsInputControllerBlocked { get; private set; }

    public static void CloseAllPanels()
    {
        if (CurrentPanel != null)
        {
            CurrentPanel.Visible = false;
        }
        CurrentPanel = null;
    }
    #endregion

    #region Events
    public static event EventHandler<PanelControlEventArgs> PanelShowed;

    protected override void Showed()
    {
        base.Showed();

        // CurrentPanel is switched before the previous panel is hidden, so if that hide reaches
        // its Hided, the CurrentPanel == this check fails there and the new panel stays current.
        var previous = CurrentPanel;
        CurrentPanel = this;

        if (previous != null)
        {
            previous.Visible = false;
        }

        UpdateBlocks();

        if (PanelShowed != null)
        {
            PanelShowed(this, new PanelControlEventArgs(this));
        }
    }

    public static event EventHandler<PanelControlEventArgs> PanelHided;

    protected override void Hided()
    {
        base.Hided();

        if (CurrentPanel == this)
        {
            CurrentPanel = null;
        }
        UpdateBlocks();

        if (PanelHided != null)
        {
            PanelHided(this, new PanelControlEventArgs(this));
        }
    }
    #endregion

    /// <summary>
    /// With no current panel it returns early, so IsInputControllerBlocked keeps the value from the
    /// last current panel.
    /// </summary>
    private static void UpdateBlocks()
    {
        if (CurrentPanel == null)
        {
            return;
        }
        IsInputControllerBlocked = CurrentPanel.BlockInputController;
    }
}
