// Stand-in for the EZData data-binding library (its NGUI binding side): a binding of a Vector3
// value at Path; changes go to ApplyNewValue, and SetVector3Value writes one back.
using EZData;
using UnityEngine;

public class NguiVector3Binding : NguiBinding
{
    private Property<Vector3> _property;

    protected override void Bind()
    {
        base.Bind();
        var context = GetContext(Path);
        _property = context == null ? null : context.FindProperty<Vector3>(Path, this);
        if (_property != null)
            _property.OnChange += OnChange;
    }

    protected override void Unbind()
    {
        base.Unbind();
        if (_property != null)
            _property.OnChange -= OnChange;
        _property = null;
    }

    protected override void OnChange()
    {
        base.OnChange();
        if (_property != null)
            ApplyNewValue(_property.GetValue());
    }

    protected virtual void ApplyNewValue(Vector3 value)
    {
    }

    protected void SetVector3Value(Vector3 value)
    {
        if (_property != null)
            _property.SetValue(value);
    }
}
