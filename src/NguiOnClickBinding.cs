using UnityEngine;

[System.Serializable]
[AddComponentMenu("NGUI/NData/OnClick Binding")]
public class NguiOnClickBinding : NguiCommandBinding
{
#if UNITY_EDITOR
    protected override bool GetInspectorCommand() { return true; }
#endif
    void OnClick()
    {
        if (_command == null)
            return;

        _command.DynamicInvoke();
    }
}
