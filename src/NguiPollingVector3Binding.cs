using System;
using UnityEngine;

[Serializable]
public abstract class NguiPollingVector3Binding : NguiVector3Binding {

    private Vector3 _prevValue;
    public NguiBindingDirection Direction;
    public NguiBindingInitialValue InitialValue;
    private bool _inited;

#if UNITY_EDITOR
    protected override void DisplayPropertiesFields(BindingEditor editor, UnityEditor.SerializedObject serializedObject)
    {
        base.DisplayPropertiesFields(editor, serializedObject);
        if (CanPoll())
        {
            editor.DrawFieldWithLabel(serializedObject, "Direction", "Direction of binding:");
            editor.DrawFieldWithLabel(serializedObject, "InitialValue", "Initial Value:");
        }
    }
#endif

    public override void Start()
    {
        base.Start();
        if (InitialValue == NguiBindingInitialValue.TakeFromView)
        {
            _inited = true;
            _prevValue = GetValue();
            SetVector3Value(_prevValue);
        }
    }

    private void Update()
    {
        if (!Direction.NeedsViewTracking()) return;
        var val = GetValue();
        if (_prevValue != val)
        {
            _prevValue = val;
            SetVector3Value(val); 
        }
    }

    protected override sealed void ApplyNewValue(Vector3 val)
    {
        if (!_inited && InitialValue == NguiBindingInitialValue.TakeFromView) return;
        _inited = true;
        if (!Direction.NeedsViewUpdate()) return;
        _prevValue = val; // чтобы не было рекурсии
        SetValue(val);
    }

    protected abstract Vector3 GetValue();
    protected abstract void SetValue(Vector3 val);
}
