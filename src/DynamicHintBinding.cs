/*
 * Pushes each new bound string into the Text of a Hint component, using the Hint on the same
 * GameObject when none is assigned.
 */
using UnityEngine;

[RequireComponent(typeof(Hint))]
public class DynamicHintBinding : CustomBindingTemplate<string>
{
    public Hint TargetHint;

    protected override void ApplyNewValue(string newValue)
    {
        if (TargetHint == null)
        {
            TargetHint = GetComponent<Hint>();
        }

        TargetHint.Text = newValue;
    }
}
