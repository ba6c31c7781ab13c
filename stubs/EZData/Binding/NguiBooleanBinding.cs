// Stand-in for the EZData data-binding library (its NGUI binding side): a binding that shows a
// flag. The value at Path reads as false when it is null, false, 0 or "", else as true.
using EZData;
using EZDataBinding;

public class NguiBooleanBinding : NguiBinding
{
    private Property _property;

    protected override void Bind()
    {
        base.Bind();
        var context = GetContext(Path);
        _property = context == null ? null : context.FindProperty(Path, this);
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
            ApplyNewValue(Binder.IsTrue(_property.GetBoxedValue()));
    }

    protected virtual void ApplyNewValue(bool newValue)
    {
    }
}
