/*
 * A one-button block whose label is set on every UpdateControls to a fixed literal string rather
 * than localized text.
 */
using UnityEngine;

public class WorldMoveButtonBlock : OneButtonBlock
{
    public WorldMoveButtonBlock() : base(string.Empty) 
    {
        
    }

    #region Event handlers.

    public override void ButtonClick()
    {
    }

    #endregion

    #region Overrides

    protected override void UpdateControls()
    {
        base.UpdateControls();

        Text = "Телепорт";
    }

    #endregion
}
