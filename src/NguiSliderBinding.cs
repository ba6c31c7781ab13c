using System;
using System.Collections.Generic;

using UnityEngine;

using EZData;

[Serializable]
[AddComponentMenu("NGUI/NData/Slider Binding")]
public class NguiSliderBinding : NguiPollingCustomBoundsNumericBinding
{
    public string StepsPath = String.Empty;
#if UNITY_EDITOR
    protected override bool GetInspectorCommand() { return true; }
    protected override List<NumericTypeEnum> GetInspectorNumericTypes() { return NumericTypeEnumMethods.AllTypes; }
	protected override void DisplayPropertiesFields(BindingEditor editor, UnityEditor.SerializedObject serializedObject)
	{
		base.DisplayPropertiesFields(editor, serializedObject);
		editor.DrawFieldWithLabel(serializedObject, "StepsPath", "Steps Path:");
	}
#endif

	private UISlider _UiSliderReceiver;
	private Dictionary<Type, Property> _stepsProperties = new Dictionary<Type, Property>();

    public override void Awake()
    {
        base.Awake();
        _UiSliderReceiver = gameObject.GetComponent<UISlider>();
    }

    protected override double GetValue()
    {
        if (_UiSliderReceiver != null) return _UiSliderReceiver.value;
        else return 0;
    }
    
    protected override void SetValue(double val)
    {
        if (_UiSliderReceiver != null)
            _UiSliderReceiver.value = (float)val;
    }

    public override System.Collections.Generic.IList<string> ReferencedPaths
    {
        get
        {
            var list = new List<string>(base.ReferencedPaths);
            if(!string.IsNullOrEmpty(StepsPath))
                list.Add(StepsPath);
            return list;
        }
    }
	
	protected override void Unbind()
	{
		base.Unbind();
		
		foreach (var prop in _stepsProperties)
			prop.Value.OnChange -= OnChange;
		
		_stepsProperties.Clear();
	}
	
	protected override void Bind()
	{
		base.Bind();
		
		if(!string.IsNullOrEmpty(StepsPath))
		{
			FillNumericProperties(_stepsProperties, StepsPath);
			
			foreach (var property in _stepsProperties)
				property.Value.OnChange += OnChange;
		}
	}

    protected override void ApplyNewValue(double val)
    {
        base.ApplyNewValue(val);

        if(!string.IsNullOrEmpty(StepsPath))
		{
			int steps = (int)GetNumericValue(_stepsProperties);
            _UiSliderReceiver.numberOfSteps = steps;
		}
    }
}
