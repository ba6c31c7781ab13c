/*
 * Skips pushing a value into the input when it already shows it, treating null or empty as equal
 * to "0".
 */
using UnityEngine;
using EZData;

[AddComponentMenu("NGUI/NData/Input Int Binding")]
[System.Serializable]
public class NguiInputIntBinding : NguiInputOnChangeBinding {
    protected override void ApplyNewValue(string newValue)
    {
        if (UIInputBase != null && equals(newValue, UIInputBase.value))
        {
            return;
        }
        base.ApplyNewValue(newValue);
    }

    private bool equals(string a, string b)
    {
        // For example, "" vs "0" and "0" vs null count as equal, so the field is left alone.
        return (string.IsNullOrEmpty(a) && b == "0") || (a == b) || (a == "0" && string.IsNullOrEmpty(b));
    }
}
