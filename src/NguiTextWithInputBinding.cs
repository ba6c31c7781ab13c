using System;
using System.Collections.Generic;
using UnityEngine;

using EZData;

[Serializable]
[AddComponentMenu("NGUI/NData/Text With Input Binding")]
public class NguiTextWithInputBinding : NguiBinding
{
#if UNITY_EDITOR
    protected override void DisplayPropertiesFields(BindingEditor editor, UnityEditor.SerializedObject serializedObject)
	{
		base.DisplayPropertiesFields(editor, serializedObject); 
		editor.DrawFieldWithLabel(serializedObject, "Format", "Format:");
	}
	public override string GetBindingDefinition(bool processExpression)
	{
		if(string.IsNullOrEmpty(Path)) return string.Empty;
		int oldIndent = UnityEditor.EditorGUI.indentLevel;
		UnityEditor.EditorGUI.indentLevel = 0;
		string s;
		if(processExpression)
		{
			/* use space after comma as workaround
			 * for spaces erasure by UnityEditor.PlaceholderUtility.EvaluateFormatedTextInHierarchy() */
			s = "4," + BindingProcessor.RemoveAllSpaces(Path) + ", text(" + Format + ")";
		}
		else
		{
			s = Path + ", 4:text(" + Format + ")";
		}
		UnityEditor.EditorGUI.indentLevel = oldIndent;
		return s;
	}
#endif

    [HideInInspector]
	public delegate void OnValueChangeDelegate(string newValue);
    [HideInInspector]
	public event OnValueChangeDelegate OnValueChange;
	
	public string Format = "{0}";
	
	protected bool _ignoreChanges;
	protected UIInput _UiInputReceiver;
	protected UILabel _UiLabelReceiver;
	
	protected UIInputBase _UiInputExReceiver;
	protected UILabelEx _UiLabelExReceiver;
	
	protected readonly Dictionary<Type, Property> _properties = new Dictionary<Type, Property>();
	protected string _prevFrameInputText = "";
	
	protected virtual string LocalizedFormat
	{
		get { return NguiUtils.LocalizeFormat(Format); }
	}

	public override void Awake()
	{
		base.Awake();
		
		_UiInputReceiver = gameObject.GetComponent<UIInput>();
		_UiLabelReceiver = gameObject.GetComponent<UILabel>();
		
		_UiInputExReceiver = gameObject.GetComponent<UIInputBase>();
		_UiLabelExReceiver = gameObject.GetComponent<UILabelEx>();
	}

	protected override void Unbind()
	{
		base.Unbind();
		
		foreach (var prop in _properties)
			prop.Value.OnChange -= OnChange;
		
		_properties.Clear();
	}
	
	protected override void Bind()
	{
		base.Bind();
		
		FillTextProperties(_properties, Path);
		
		foreach (var prop in _properties)
			prop.Value.OnChange += OnChange;
	}

    public void SetValue(string newValue)
    {
        SetTextValue(_properties, newValue);
    }
	
	void Update ()
	{
	    if (_UiInputReceiver != null)
	    {
	        var val = _UiInputReceiver.value;
	        if (val != _prevFrameInputText)
	        {
	            _prevFrameInputText = val;
	            _ignoreChanges = true;
	            SetValue(val);
	            _ignoreChanges = false;
	        }
	    }

	    if (_UiInputExReceiver != null)
	    {
	        var val = _UiInputExReceiver.value;
	        if (val != _prevFrameInputText)
	        {
	            _prevFrameInputText = val;
	            _ignoreChanges = true;
	            SetValue(val);
	            _ignoreChanges = false;
	        }
	    }
    }
	
	protected virtual object GetRawValue()
	{
		return GetTextValue(_properties);
	}
	
	protected virtual string GetValue()
	{
		string valueText = string.Format(LocalizedFormat, GetRawValue());
		return valueText;
	}
	
	protected override void OnChange()
	{
		base.OnChange();
		
		if(_ignoreChanges) return;
		var val = GetValue();
		if(OnValueChange != null)
			OnValueChange(val);
		ApplyNewValue(val);
	}
	
	protected virtual void ApplyNewValue(string newValue)
	{
		// NGUI 2.x
		if(_UiInputReceiver != null)
		{
			_UiInputReceiver.value = newValue;
			_prevFrameInputText = _UiInputReceiver.value;
		}
		if(_UiLabelReceiver != null)
			_UiLabelReceiver.text = newValue;
		
		// Support for Text3D, etc.
		if(_UiInputExReceiver != null)
		{
			_UiInputExReceiver.value = newValue;
			_prevFrameInputText = _UiInputExReceiver.value;
		}
		if(_UiLabelExReceiver != null)
			_UiLabelExReceiver.text = newValue;
	}
}
