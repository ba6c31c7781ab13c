using UnityEngine;

[System.Serializable]
[AddComponentMenu("NGUI/NData/OnDrag Binding")]
public class NguiOnDragBinding : NguiCommandBinding
{
#if UNITY_EDITOR
    protected override bool GetInspectorCommand() { return true; }
#endif

    void OnDrag(Vector2 delta)
    {
        if (_command == null)
            return;

        _command.DynamicInvoke(delta);
    }
}
