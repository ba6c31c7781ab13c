using UnityEngine;

[System.Serializable]
[AddComponentMenu("NGUI/NData/OnPressStart Binding")]
public class NguiOnPressStartBinding : NguiCommandBinding
{
#if UNITY_EDITOR
    protected override bool GetInspectorCommand() { return true; }
#endif
	
    void OnPress(bool pressed)
	{
        if (_command == null)
            return;
		
        if (pressed)
        {
            _command.DynamicInvoke();
        }
    }
}
