/*
 * Keeps a UISlider's fill direction matched to a FillDirection property found at Path. Awake
 * registers one dictionary slot and caches the slider, Bind fills that slot and subscribes
 * OnChange, OnChange copies the property value onto the slider, and Unbind unsubscribes and
 * empties the slot.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using EZData;

[Serializable]
[AddComponentMenu("NGUI/NData/Slider Direction Binding")]
public class NguiSliderDirectionBinding : NguiBinding
{	
	private UISlider _UiSliderReceiver;
	private readonly Dictionary<Type, Property> _properties = new Dictionary<Type, Property>();

	public override void Awake()
	{
		base.Awake();
		
		// The key starts with a null value so Bind and Unbind can assign through the indexer.
		_properties.Add(typeof(UIProgressBar.FillDirection), null);
        _UiSliderReceiver = gameObject.GetComponent<UISlider>();
	}

    protected override void Unbind()
    {
        base.Unbind();

        foreach (var p in _properties)
        {
            if (p.Value != null)
            {
                p.Value.OnChange -= OnChange;
                // The loop breaks right after changing the dictionary, so the enumerator is never
                // advanced after that change.
                _properties[p.Key] = null;
                break;
            }
        }
    }
	
	protected override void Bind()
	{
		base.Bind();
		var context = GetContext(Path);
        if (context == null)
        {
            Debug.LogWarning("NguiSliderDirectionBinding.Bind - context is null");
            return;
        }

		// When no property is found at Path, the slot stays null and no handler is subscribed.
		_properties[typeof(UIProgressBar.FillDirection)] = (Property<UIProgressBar.FillDirection>)context.FindProperty<UIProgressBar.FillDirection>(Path, this);
	    foreach (var p in _properties)
	    {
	        if (p.Value != null)
	        {
	            p.Value.OnChange += OnChange;
	        }
	    }
	}
	
	protected override void OnChange()
	{
		base.OnChange();
		if(_properties[typeof(UIProgressBar.FillDirection)] != null)
			SetValue(((Property<UIProgressBar.FillDirection>)_properties[typeof(UIProgressBar.FillDirection)]).GetValue());
	}
	
	private void SetValue(UIProgressBar.FillDirection val) {

        // With no UISlider on this object, new values are ignored.
        if (_UiSliderReceiver != null)
        {
            _UiSliderReceiver.fillDirection = val;
        }
	}
}
