/*
 * Exposes transform.localEulerAngles as the Vector3 value of a polling binding.
 */
using UnityEngine;

[AddComponentMenu("NGUI/NData/Local Euler Angles Binding")]
[System.Serializable]
public class NguiLocalEulerAnglesBinding : NguiPollingVector3Binding
{
	protected override Vector3 GetValue()
	{
        var t = gameObject.transform;
        // Unity reports these angles in the 0–360 range, so a written -90 reads back as 270.
        return t.localEulerAngles;
    }

    protected override void SetValue (Vector3 value)
    {
        var t = gameObject.transform;
        t.localEulerAngles = value;
    }
}
