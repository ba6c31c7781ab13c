/*
 * Maps a bound Vector3 to localScale as value × mul + add on each axis, and GetValue undoes that
 * mapping.
 */
using UnityEngine;

[AddComponentMenu("NGUI/NData/Local Scale Binding")]
[System.Serializable]
public class NguiLocalScaleBinding : NguiPollingVector3Binding
{
	public Vector3 mul = Vector3.one;
	public Vector3 add = Vector3.zero;

    protected override Vector3 GetValue()
	{
        var t = gameObject.transform;
        var result = t.localScale;
        result.x -= add.x;
        result.y -= add.y;
        result.z -= add.z;
        // For example, with mul.y 0.5 and scale y 1, the value reads 2. On a zero-mul axis,
        // SetValue always writes add, whatever the value.
        if (Mathf.Abs(mul.x) > float.Epsilon) {result.x /= mul.x;}
        if (Mathf.Abs(mul.y) > float.Epsilon) { result.y /= mul.y; }
        if (Mathf.Abs(mul.z) > float.Epsilon) { result.z /= mul.z; }
        return result;
    }

    protected override void SetValue (Vector3 value)
    {
        var t = gameObject.transform;
        t.localScale = new Vector3(value.x * mul.x + add.x, value.y * mul.y + add.y, value.z * mul.z + add.z);
    }
}
