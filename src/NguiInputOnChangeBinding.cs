/*
 * Listens to the input's NGUI onChange list. Each edit stores the input text via SetValue and then
 * reapplies GetValue, and property changes reapply it as well.
 */
using UnityEngine;
using EZData;

[AddComponentMenu("NGUI/NData/Input On Change Binding")]
[System.Serializable]
public class NguiInputOnChangeBinding : NguiTextWithInputBinding
{
	protected UIInputBase UIInputBase
	{
		// Prefers _UiInputExReceiver over _UiInputReceiver.
		get { return _UiInputExReceiver ?? _UiInputReceiver; }
	}
	
	/// <summary>
	/// Kept so Unbind removes the same delegate instance that Bind added.
	/// </summary>
	private EventDelegate _eventDelegate;
	
	
	protected override void Bind()
	{
		base.Bind();
		if(UIInputBase != null)
		{
			UIInputBase.onChange.Add(_eventDelegate = new EventDelegate(InputChangedHandler));
		}
	}
	
	protected override void Unbind()
	{
		base.Unbind();
		if(UIInputBase != null && _eventDelegate != null)
		{
			UIInputBase.onChange.Remove(_eventDelegate);
		}
	}

    protected override void OnChange()
    {
        base.OnChange();
        ApplyNewValue(GetValue());
    }

    protected virtual void InputChangedHandler()
	{
		SetValue(UIInputBase.value);
        ApplyNewValue(GetValue());
    }
}
