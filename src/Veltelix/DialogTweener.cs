/*
 * Dialog show animation that scales the dialog's content up to 1.05 and back to 1 in two tweens,
 * each taking half of the 0.4 second duration. The finish handler of the first tween replaces it
 * with the reverse tween, whose own finish handler stops the tweener and reports completion. Stop
 * destroys any running tween and resets the content scale, so an interrupted animation does not
 * leave the dialog enlarged.
 */
using System;
using UnityEngine;

namespace Veltelix
{
    internal class DialogTweener : global::DialogTweener
    {
        public const float DURATION = 0.4f;
        private TweenScale _tween;

        public DialogTweener(DynamicDialog dialog, Action<DynamicControl> action)
            : base(dialog, action)
        {
            Duration = DURATION;
        }

        protected override bool ShowInternal()
        {
            _tween = ((Component)Control.ContentTransform).gameObject.AddComponent<TweenScale>();
            // Each half gets Duration / 2, which is 0.2 seconds with the default 0.4.
            _tween.duration = Duration / 2;
            _tween.from = Vector3.one;
            _tween.to = new Vector3(1.05f, 1.05f);
            _tween.onFinished.Add(new EventDelegate(() =>
                                      {
                                          // The finished grow tween is destroyed before the shrink
                                          // tween is added, so only one TweenScale sits on the
                                          // object at a time.
                                          GameObject.Destroy(_tween);

                                          _tween = ((Component)Control.ContentTransform).gameObject.AddComponent<TweenScale>();
                                          _tween.duration = Duration / 2;
                                          _tween.from = new Vector3(1.05f, 1.05f);
                                          _tween.to = Vector3.one;
                                          _tween.onFinished.Add(new EventDelegate(() =>
                                                                                      {
                                                                                          // Stop runs before FireDone, so the scale is back to
                                                                                          // one before completion is reported.
                                                                                          Stop();
                                                                                          FireDone();
                                                                                      }));
                                      }));


            return true;
        }

        protected override bool HideInternal()
        {
            base.HideInternal();

            return false;
        }

        public override void Stop()
        {
            base.Stop();

            if (_tween != null)
            {
                GameObject.Destroy(_tween);
            }

            _tween = null;

            // The scale reset is skipped when the control's content has not been created.
            if (Control.IsCreated)
            {
                Control.ContentTransform.localScale = Vector3.one;
            }
        }
    }
}
