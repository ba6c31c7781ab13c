// Stand-in for the EZData data-binding library (its NGUI binding side): a binding that holds the
// context's method at Path as _command; the subclasses call it on the player's input.
using System;

public class NguiCommandBinding : NguiBinding
{
    protected Delegate _command;

    protected override void Bind()
    {
        base.Bind();
        var context = GetContext(Path);
        _command = context == null ? null : context.FindCommand(Path, this);
    }

    protected override void Unbind()
    {
        base.Unbind();
        _command = null;
    }
}
