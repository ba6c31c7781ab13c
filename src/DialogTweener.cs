/*
 * Tweener for a dialog, giving the tweened control back as its dialog type.
 */
using System;


public class DialogTweener : ControlTweener
{
	public DialogTweener(DynamicDialog dialog, Action<DynamicControl> action) : base(dialog, action)
	{}

	public DynamicDialog Panel
	{
		get { return (DynamicDialog) Control; }
	}
}
