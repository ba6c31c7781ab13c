/*
 * Maps a bound Vector3 to localPosition as value × mul + add on each axis, and GetValue undoes
 * that mapping.
 */
using UnityEngine;

[AddComponentMenu("NGUI/NData/Local Position Binding")]
[System.Serializable]
public class NguiLocalPositionBinding : NguiPollingVector3Binding
{
    public Vector3 mul = Vector3.one;
    public Vector3 add = Vector3.zero;

    protected override Vector3 GetValue()
	{
        var t = gameObject.transform;
        var result = t.localPosition;
        result.x -= add.x;
        result.y -= add.y;
        result.z -= add.z;
        // For example, with mul.x 2, add.x 1 and local x 5, the value is (5 − 1) / 2 = 2. An axis
        // whose mul is zero is not divided and returns position minus add.
        if (Mathf.Abs(mul.x) > float.Epsilon) {result.x /= mul.x;}
        if (Mathf.Abs(mul.y) > float.Epsilon) { result.y /= mul.y; }
        if (Mathf.Abs(mul.z) > float.Epsilon) { result.z /= mul.z; }
        return result;
    }

    protected override void SetValue (Vector3 value)
    {
        var t = gameObject.transform;
        t.localPosition = new Vector3(value.x * mul.x + add.x, value.y * mul.y + add.y, value.z * mul.z + add.z);
    }
}
