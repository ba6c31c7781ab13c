using UnityEngine;

using System;
using System.Collections;

[System.Serializable]
[AddComponentMenu("NGUI/NData/OnClickWithLongTap Binding")]
public class NguiOnClickWithLongTapBinding : NguiCommandBinding
{	
	public const float LongTapDelay = 1;
	public string LongTapPath;
	public string LongTapStartPath;
	public string LongTapEndPath;
	public string LongTapEnabledPath;

#if UNITY_EDITOR
	protected override void DisplayPropertiesFields(BindingEditor editor, UnityEditor.SerializedObject serializedObject)
	{
		base.DisplayPropertiesFields(editor, serializedObject);
		editor.DrawFieldWithLabel(serializedObject, "LongTapPath", "Long Tap Command Path:");
		editor.DrawFieldWithLabel(serializedObject, "LongTapStartPath", "Long Tap Start Path (Optional):");
		editor.DrawFieldWithLabel(serializedObject, "LongTapEndPath", "Long Tap End Path (Optional):");
		editor.DrawFieldWithLabel(serializedObject, "LongTapEnabledPath", "Long Tap Enabled Path:");
	}
	public override string GetBindingDefinition(bool processExpression)
	{
		if(string.IsNullOrEmpty(LongTapPath)) return string.Empty;
		int oldIndent = UnityEditor.EditorGUI.indentLevel;
		UnityEditor.EditorGUI.indentLevel = 0;
		string s;
		if(processExpression)
		{
			s = 	BindingProcessor.RemoveAllSpaces(Path) + ",onclickwithlongtap(" +
					BindingProcessor.RemoveAllSpaces(LongTapPath) + ")";
			if(!string.IsNullOrEmpty(LongTapStartPath))
				s += ",onlongtapstart(" + BindingProcessor.RemoveAllSpaces(LongTapStartPath) + ")";
			if(!string.IsNullOrEmpty(LongTapEndPath))
				s += ",onlongtapend(" + BindingProcessor.RemoveAllSpaces(LongTapEndPath) + ")";
		}
		else
		{
			s = Path + ", OnClickWithLongTap (" + LongTapPath + ")";
			if(!string.IsNullOrEmpty(LongTapStartPath))
				s += ", OnLongTapStart (" + LongTapStartPath + ")";
			if(!string.IsNullOrEmpty(LongTapEndPath))
				s += ", OnLongTapEnd (" + LongTapEndPath + ")";
		}
		UnityEditor.EditorGUI.indentLevel = oldIndent;
		return s;
	}
#endif

    public override System.Collections.Generic.IList<string> ReferencedPaths
    {
        get
        {
            return new System.Collections.Generic.List<string>()
            {
				Path, LongTapPath, LongTapStartPath, LongTapEndPath, LongTapEnabledPath
            };
        }
    }
	
	private Delegate _longTapCommand;
	private Delegate _longTapStartCommand;
	private Delegate _longTapEndCommand;
	private EZData.Property _longTapEnabledProperty;
	
	private IEnumerator _longTapCoroutine;
	private IEnumerator _waitBeforaCoroutineStart;
	
	private bool _longTapEnabled;
	private bool _longTapWasActivated;
	private bool _pressed;
	
	protected override void Bind()
	{
		base.Bind();
		var context = GetContext(LongTapPath);
		if(context != null)
			_longTapCommand = context.FindCommand(LongTapPath, this);
		context = GetContext(LongTapStartPath);
		if(context != null)
			_longTapStartCommand = context.FindCommand(LongTapStartPath, this);
		context = GetContext(LongTapEndPath);
		if(context != null)
			_longTapEndCommand = context.FindCommand(LongTapEndPath, this);
		context = GetContext(LongTapEnabledPath);
        if (context != null)
        {
            TryFindProperty<bool>(context, LongTapEnabledPath, out _longTapEnabledProperty);
            if (_longTapEnabledProperty != null)
                _longTapEnabledProperty.OnChange += OnChange;
        }
	}
	
	protected override void Unbind()
	{
		base.Unbind();
		_longTapCommand = null;
        if (_longTapEnabledProperty != null)
            _longTapEnabledProperty.OnChange -= OnChange;
	}
	
	protected override void OnChange()
	{
		base.OnChange();
        _longTapEnabled = (_longTapEnabledProperty is EZData.Property<bool>) ? ((EZData.Property<bool>)_longTapEnabledProperty).GetValue() : false;
	}

	void OnPress (bool pressed)
	{
		_pressed = pressed;
		
		if(_pressed)
        {
            if(_waitBeforaCoroutineStart != null)
			{
                StoptWaitBeforeCoroutineStarts();
			}
			
			StartWaitBeforeCoroutineStarts();
		}
	}
	
    void Update()
    {
        if (_pressed && Input.touchCount > 1)
        {
            OnDrag();
        }
    }

    void OnDrag()
    {
        StopLongTapCoroutine();
        _longTapWasActivated = true;
    }
	
	void StartWaitBeforeCoroutineStarts()
	{
        _longTapWasActivated = false;

        _waitBeforaCoroutineStart = WaitBeforeCoroutineStarts();

        StartCoroutine(_waitBeforaCoroutineStart);
	}
	
	void StoptWaitBeforeCoroutineStarts()
	{
		if(_waitBeforaCoroutineStart != null)
		{
			StopCoroutine(_waitBeforaCoroutineStart);
			_waitBeforaCoroutineStart = null;
		}
	}

    void OnClick()
    {
        if (!_coroutineStarted && !_longTapWasActivated && _command != null)
        {
            _command.DynamicInvoke();
        }
        StopLongTapCoroutine();
    }
	
	IEnumerator WaitBeforeCoroutineStarts ()
	{
		yield return new WaitForSeconds(0.2f);
		if(_longTapEnabled && !_coroutineStarted)
		{
		    _coroutineStarted = true;
		    _longTapCoroutine = WaitAndLongTap(1f);
			StartCoroutine(_longTapCoroutine);
			InvokeLongTapStartCommand();
		}
	}
	
	void StopLongTapCoroutine()
	{
		if(_longTapCoroutine != null)
		{
            StopCoroutine(_longTapCoroutine);
			_longTapCoroutine = null;
		}

        StoptWaitBeforeCoroutineStarts();
        InvokeLongTapEndCommand();

        _coroutineStarted = false;
	}

	void InvokeLongTapStartCommand()
	{
		if(_longTapStartCommand != null)
		{
			try
			{
				_longTapStartCommand.DynamicInvoke(gameObject);
			}
			catch(Exception e)
			{
				// try invoke without arguments
				_longTapStartCommand.DynamicInvoke();
			}
		}
	}
	
	void InvokeLongTapEndCommand()
	{
		if(_longTapEndCommand != null)
		{
			try
			{
				_longTapEndCommand.DynamicInvoke(gameObject);
			}
			catch(Exception e)
			{
				// try invoke without arguments
				_longTapEndCommand.DynamicInvoke();
			}
		}
	}

	void InvokeLongTapCompleteCommand()
	{
		if(_longTapCommand == null) return;
		_longTapWasActivated = true;
			
		try
		{
			_longTapCommand.DynamicInvoke(gameObject);
		}
		catch(Exception e)
		{
		    Debug.LogError(e);
			// try invoke without arguments
			_longTapCommand.DynamicInvoke();
		}
	}
    private bool _coroutineStarted = false;
	IEnumerator WaitAndLongTap(float time)
	{
		yield return new WaitForSeconds(time);
        InvokeLongTapEndCommand();
		InvokeLongTapCompleteCommand();
        _coroutineStarted = false;
    }
}
