/*
 * Two-way binds a string property to a UIInputBase and can also write the input's selected state
 * into a bool property at SelectionPath. Typing reaches the property through OnInputChanged, and
 * property changes reach the field through ApplyNewValue. Both go through DoInternalEdit, so one
 * side's write does not echo back.
 */
using EZData;
using UnityEngine;

[AddComponentMenu("NGUI/NData/Input Binding")]
[System.Serializable]
public class NguiInputBinding : CustomBindingTemplate<string> {
    public UIInputBase Input;

    public override void Awake()
    {
        base.Awake();
        // Falls back to a UIInputBase on the same object when none is assigned.
        if (!Input) Input = GetComponent<UIInputBase>();
    }
	
	private Property<bool> _selectionProperty = null;
	public string SelectionPath = string.Empty;
	
	public override System.Collections.Generic.IList<string> ReferencedPaths
	{
		get{
			// Copies the base paths and adds SelectionPath so the selection path is reported along
			// with them.
			var ret = new System.Collections.Generic.List<string>(base.ReferencedPaths);
			
			if(!string.IsNullOrEmpty(SelectionPath))
				ret.Add(SelectionPath);
			
			return ret;
		}
	}

    protected override void Bind()
    {
        base.Bind();
		
		if(!string.IsNullOrEmpty(SelectionPath))
		{
			NguiDataContext ctx = GetContext(SelectionPath);
			if(ctx != null)
			{
				// The selection property is only written, from the select and deselect handlers.
				_selectionProperty = ctx.FindProperty<bool>(SelectionPath, this);
			}
			else
			{
				Debug.LogWarning("NguiInputBinding.Bind:SelectionPath - context is null");
			}
		}

        // These handlers are added on each Bind and removed in Unbind. Binding twice without an
        // Unbind between would run each handler twice.
        if (Input != null)
        {
            Input.Changed += OnInputChanged;
			Input.InputSelected += OnInputSelected;
			Input.InputDeselected += OnInputDeselected;
        }
    }
	
	protected override void Unbind()
	{
		base.Unbind();

        if (_selectionProperty != null)
        {
            _selectionProperty.OnChange -= OnChange;
        }
		_selectionProperty = null;
		
		if(Input != null)
		{
			Input.Changed -= OnInputChanged;
			Input.InputSelected -= OnInputSelected;
			Input.InputDeselected -= OnInputDeselected;
		}
	}

    protected override void ApplyNewValue(string newValue)
    {
        base.ApplyNewValue(newValue);
        if (Input != null)
        {
            // If setting Input.value raises Changed at once, OnInputChanged finds the guard set
            // and does not write the same text back into the property.
            DoInternalEdit(() => Input.value = newValue);
        }
    }

    void OnInputChanged(object sender, System.EventArgs e)
    {
        // Writes only when a string property was resolved for this binding.
        DoInternalEdit(() => { if (_properties.ContainsKey(typeof(string))) ((Property<string>)_properties[typeof(string)]).SetValue(Input.value); });
    }
	
	void OnInputSelected(object sender, System.EventArgs e)
	{
		SetInputSelected(true);
	}
	
	void OnInputDeselected(object sender, System.EventArgs e)
	{
		SetInputSelected(false);
	}
	
	void SetInputSelected(bool value)
	{
		if(_selectionProperty != null)
		{
			_selectionProperty.SetValue(value);
		}
	}
	
	private bool _internalEdit;
	/// <summary>
	/// Re-entrancy guard: runs the action unless another guarded action is already running. A
	/// nested call is dropped, not queued.
	/// </summary>
	void DoInternalEdit(System.Action action)
    {
        if (_internalEdit) return;
        _internalEdit = true;
        action();
        _internalEdit = false;
    }
}
