/*
 * Runs a show or hide animation for a dynamic control and reports the end through a one-shot done
 * callback. The static Show and Hide helpers resolve a tweener of the requested type from the IoC
 * container. When none is resolved, the control is not created, or the tweener does not start an
 * animation, the callback runs at once and null is returned. Callers therefore get a tweener back
 * only while an animation is running.
 */
using System;

public class ControlTweener
{
	private Action<DynamicControl> _doneAction;
	
	public float Duration;

	public ControlTweener(DynamicControl control, Action<DynamicControl> doneAction)
	{
		Control = control;
		_doneAction = doneAction;
		State = ControlTweenState.Idle;
	}

	public DynamicControl Control { get; protected set; }

	public ControlTweenState State { get; protected set; }

	public static ControlTweener Show<T>(DynamicControl control, Action<DynamicControl> action) where T : ControlTweener
	{
		var tween = IoCSetup.Resolve<T>(control, action);
		if (tween == null)
		{
			if(action != null) action(control);
			return null;
		}

		return tween.Show() ? tween : null;
	}

	public static ControlTweener Hide<T>(DynamicControl control, Action<DynamicControl> action)  where T : ControlTweener
	{
		if (!control.IsCreated)
		{
			if (action != null) action(control);
			return null;
		}
		var tween = IoCSetup.Resolve<T>(control, action);
		if (tween == null)
		{
			if (action != null) action(control);
			return null;
		}

		return tween.Hide() ? tween : null;
	}

	public bool Show()
	{
		State = ControlTweenState.Showing;
		if (ShowInternal()) return true;

		Stop();
		// Stop runs before FireDone, so the state is already Idle by the time the done callback
		// runs.
		FireDone();
		return false;
	}

	public bool Hide()
	{
		State = ControlTweenState.Hidding;
		if (HideInternal()) return true;

		Stop();
		FireDone();
		return false;
	}

	public virtual void Stop()
	{
		State = ControlTweenState.Idle;
	}

	protected void FireDone()
	{
		if (_doneAction != null) _doneAction(Control);
		// Clearing the callback means it fires at most once, even if FireDone is called again.
		_doneAction = null;
	}

	protected virtual bool ShowInternal()
	{
		// The base class has no animation, so Show and Hide on it finish at once; a subclass
		// returns true to keep its Showing or Hidding state and hold the callback back.
		return false;
	}
	
	protected virtual bool HideInternal()
	{
		return false;
	}
}
