/*
 * Binds a float property to a LimitedSlider's value. It can also drive the slider's numberOfSteps
 * and maxValue from numeric properties at StepsPath and LimitPath. Bind subscribes to those
 * properties and to the slider's onChange, and Unbind removes both. A change to any bound property
 * runs OnChange, which reapplies steps, limit and value together. DoInternalEdit keeps slider
 * writes from feeding back into the property.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using EZData;

[AddComponentMenu("NGUI/NData/Limited Slider Binding")]
[System.Serializable]
public class NguiLimitedSliderBinding : CustomBindingTemplate<float>
{
	/// <summary>
	/// Taken from the same object in Awake. When it is null, GetValue returns 0 and SetValue does
	/// nothing.
	/// </summary>
	private LimitedSlider _UiSliderReceiver;

    public override void Awake()
    {
        base.Awake();
        _UiSliderReceiver = gameObject.GetComponent<LimitedSlider>();
    }
	
	protected float GetValue()
	{
        return _UiSliderReceiver != null ? _UiSliderReceiver.value : 0f;
    }
	
	protected void SetValue(float val)
	{
		if(_UiSliderReceiver != null)
		{
		    _UiSliderReceiver.value = val;
		}
	}
	
	public string StepsPath = string.Empty;
    /// <summary>
    /// Filled by FillNumericProperties from StepsPath in Bind and cleared in Unbind.
    /// </summary>
    private Dictionary<Type, Property> _stepsProperties = new Dictionary<Type, Property>();

    public string LimitPath = string.Empty;
    private Dictionary<Type, Property> _limitProperties = new Dictionary<Type, Property>();

    public override IList<string> ReferencedPaths
	{
		get
		{
			var ret = new List<string>(base.ReferencedPaths);
			if(!string.IsNullOrEmpty(StepsPath))
				ret.Add(StepsPath);
            if (!string.IsNullOrEmpty(LimitPath))
                ret.Add(LimitPath);
			return ret;
		}
	}
    
    protected override void Unbind()
    {
        base.Unbind();
        foreach (var sp in _stepsProperties)
        {
            sp.Value.OnChange -= OnChange;
        }
        _stepsProperties.Clear();

        foreach (var sp in _limitProperties)
        {
            sp.Value.OnChange -= OnChange;
        }
        _limitProperties.Clear();

        if(_UiSliderReceiver != null)
        {
            EventDelegate.Remove(_UiSliderReceiver.onChange, OnSliderChanged);
        }
    }

    protected override void Bind()
    {
        base.Bind();
        if (!string.IsNullOrEmpty(StepsPath))
        {
            FillNumericProperties(_stepsProperties, StepsPath);
            foreach (var sp in _stepsProperties)
            {
                // A change in the step count reapplies the value through OnChange with the new
                // steps.
                sp.Value.OnChange += OnChange;
            }
        }

        if (!string.IsNullOrEmpty(LimitPath))
        {
            FillNumericProperties(_limitProperties, LimitPath);
            foreach (var sp in _limitProperties)
            {
                sp.Value.OnChange += OnChange;
            }
        }

        if (_UiSliderReceiver != null)
        {
            EventDelegate.Add(_UiSliderReceiver.onChange, OnSliderChanged);
        }
    }
	
	/// <summary>
	/// Runs when the slider moves and copies its value into the float property.
	/// </summary>
	private void OnSliderChanged()
	{
		DoInternalEdit(() => { if (_properties[typeof(float)] == null) return;
		                       ((Property<float>)_properties[typeof(float)]).SetValue(_UiSliderReceiver.value);});
	}
	
	protected override void ApplyNewValue(float val)
	{
		base.ApplyNewValue(val);
		// Everything is written inside the guard. Any slider onChange these writes raise reaches
		// OnSliderChanged, which returns early, so the property is not rewritten.
		DoInternalEdit(() => {
	
        if (!string.IsNullOrEmpty(StepsPath))
        {
            // The cast truncates, for example 4.9 becomes 4 steps.
            int stepValue = (int)GetNumericValue(_stepsProperties);
            _UiSliderReceiver.numberOfSteps = stepValue;
        }

        if (!string.IsNullOrEmpty(LimitPath))
        {
            float limitValue = (float)GetNumericValue(_limitProperties);
            _UiSliderReceiver.maxValue = limitValue;
        }
			// The value is written last, after steps and limit are set on the slider.
			SetValue(val); 
		});
	}
	
	
	private bool _internalEdit;
	/// <summary>
	/// Re-entrancy guard: a guarded action that starts inside another one is skipped, not queued.
	/// </summary>
	void DoInternalEdit(Action action)
	{
		if(_internalEdit) return;
		_internalEdit = true;
		action();
		_internalEdit = false;
	}
	
}
