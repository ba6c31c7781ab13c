/*
 * Moves this object to y -125 when the bound flag is true, otherwise to -75.
 */
using UnityEngine;

[System.Serializable]
public class NotificationWidgetPositionBinding : NguiBooleanBinding
{
    protected override void ApplyNewValue(bool newValue)
    {
        gameObject.transform.localPosition = new Vector3(0, newValue ? -125 : -75, 0);
    }   
}
