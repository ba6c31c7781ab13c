/*
 * Supplies a hint offset, zero by default, that derived helpers can override.
 */
using UnityEngine;

public class SpeedupPanelHelper
{
    public SpeedupPanelHelper()
    {
    }

    public virtual Vector3 GetHintOffset()
    {
        return new Vector3(0f, 0f, 0f);
    }
}
