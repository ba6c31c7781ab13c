/*
 * An int binding that drives every tweener in the hierarchy for a screen change: 1 plays Once
 * tweeners forward from the start, and 2 plays them in reverse from the end.
 */
using UnityEngine;

public class TweenChangeScreenAnimationBinding : CustomBindingTemplate<int> {
	private UITweener[] _tweeners;
	
	public override void Awake() {
		base.Awake();
		_tweeners = GetComponentsInChildren<UITweener>();
	}
	
	protected override void ApplyNewValue(int newValue) {
		if(_tweeners == null || _tweeners.Length == 0) return;
		for (int i = 0; i < _tweeners.Length; i++)
		{
		    UITweener tweener = _tweeners[i];
            
            if (tweener.style == UITweener.Style.Once)
            {
                if (newValue == 1)
                {
                    // The first call sets the direction that the reset relies on, and the second
                    // play starts from that end.
                    tweener.PlayForward();
                    tweener.ResetToBeginning();
                    tweener.PlayForward();
                }
                else if(newValue == 2)
                {
                    tweener.PlayReverse();
                    tweener.ResetToEnding();
                    tweener.PlayReverse();
                }
            }

            // Any positive value stops looping tweeners. Zero or negative values change nothing.
            if (tweener.style == UITweener.Style.Loop && newValue > 0)
            {
                tweener.enabled = false;
            }

		}
	}
}
