/*
 * Restarts every tweener on this object when the bound value is true.
 */
using UnityEngine;

public class TweenAnimationBinding : CustomBindingTemplate<bool> {
	private UITweener[] tweeners;
	
	public override void Awake() {
		base.Awake();
		tweeners = GetComponents<UITweener>();
	}
	
	protected override void ApplyNewValue(bool newValue) {
		if(tweeners == null || tweeners.Length == 0) return;
		if(newValue) {
			foreach(UITweener method in tweeners) {
				method.ResetToBeginning();
				method.PlayForward();
			}
		} else {
			foreach(UITweener method in tweeners) {
				// When the value is false, the tweeners rewind but do not play.
				method.ResetToBeginning();
			}
		}
	}
}
