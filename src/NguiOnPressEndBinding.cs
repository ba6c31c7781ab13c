using UnityEngine;

[System.Serializable]
[AddComponentMenu("NGUI/NData/OnPressEnd Binding")]
public class NguiOnPressEndBinding : NguiCommandBinding
{
#if UNITY_EDITOR
    protected override bool GetInspectorCommand() { return true; }
#endif

	bool _pressed = false;
	
    void OnPress(bool pressed)
	{
        _pressed = pressed;
        if (_command == null)
            return;
		
        if (!pressed)
        {
            _command.DynamicInvoke();
        }
    }
	
	void OnDisable()
	{
		if(!_pressed || _command == null) return;
		_command.DynamicInvoke();
		_pressed = false;
	}
}
