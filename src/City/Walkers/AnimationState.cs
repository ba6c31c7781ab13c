/*
 * Plays a walker animation, and optionally a clip on a scene Animation, at this state's position
 * for a chosen time. ExecuteInternal picks the duration and starts the PlayAnimation coroutine.
 * The coroutine turns the walker to this state's rotation, starts the clips and waits out the
 * duration. It then clears busy and reports completion through FireFinish.
 */
using System;
using System.Collections;
using UnityEngine;

namespace City.Walkers
{
    public class AnimationState : State
    {
        /// <summary>
        /// MinMax uses a random duration between MinDuration and MaxDuration. WaitForEnd uses the
        /// longest configured clip length.
        /// </summary>
        public enum AnimationDurationType
        {
            MinMax,
            WaitForEnd
        }

        [Header("Продолжительность")]
        public AnimationDurationType DurationType = AnimationDurationType.WaitForEnd;
        public float MinDuration;
        public float MaxDuration;

        [Header("Взаимодействие")]
        public bool CanStop;

        [Header("Поворот по направлению")]
        public string RotationAnimation = string.Empty;
        public float RotationPeriod;

        [Header("Анимация волкера")]
        public string Animation = string.Empty;

        [Header("Анимация окружения")]
        public Animation EnvironmentObject;
        public string EnvironmentAnimation = string.Empty;

        /// <summary>
        /// Set from the start of ExecuteInternal until the coroutine finishes, and reported by
        /// IsBusy.
        /// </summary>
        private bool busy;

        public override bool CanPause
        {
            get
            {
                return CanStop;
            }
        }

        public override bool IsBusy()
        {
            return busy;
        }

        protected override void ExecuteInternal(Walker walker, Action<Walker> finishAction)
        {
            // Without a walker there is nothing to animate, so completion is reported at once and
            // busy is left unchanged.
            if (walker == null)
            {
                FireFinish(walker, finishAction);
                return;
            }

            busy = true;
            float duration = UnityEngine.Random.Range(MinDuration, MaxDuration);
            if (DurationType == AnimationDurationType.WaitForEnd)
            {
                float walkerAnimationLength = 0;
                float environmentAnimationLength = 0;
                if (!string.IsNullOrEmpty(Animation))
                {
                    walkerAnimationLength = walker.GetAnimationLength(Animation);
                }
                if (EnvironmentObject != null && !string.IsNullOrEmpty(EnvironmentAnimation))
                {
                    var animation = EnvironmentObject.GetComponent<Animation>();
                    if (EnvironmentObject != null)
                    {
                        var environmentAnimationState = animation[EnvironmentAnimation];
                        if (environmentAnimationState != null)
                        {
                            environmentAnimationLength = environmentAnimationState.length;
                        }
                    }
                }
                // This replaces the random roll above. Example: a 1.5 s walker clip and a 2 s
                // environment clip give 2 s, and with neither configured the duration is 0.
                duration = Mathf.Max(walkerAnimationLength, environmentAnimationLength);
            }
            StartCoroutineAdvanced(PlayAnimation(duration, walker, finishAction));
        }

        private IEnumerator PlayAnimation(float time, Walker walker, Action<Walker> finishAction)
        {
            float angle = Quaternion.Angle(transform.rotation, walker.transform.rotation);
            // Rotation time scales with the angle to turn. With RotationPeriod 2, a 90 degree turn
            // takes 1 s, and a walker already aligned skips the turn.
            float rotationTime = angle / 180f * RotationPeriod;
            Transform walkerTr = walker.transform;

            if (rotationTime > 0)
            {
                if (!string.IsNullOrEmpty(RotationAnimation))
                {
                    walker.PlayAnimation(RotationAnimation, true, 0.3f);
                }
                float currentTime = 0;
                Quaternion startRotation = walkerTr.rotation;
                Quaternion endRotation = transform.rotation;
                do
                {
                    yield return null;
                    currentTime += Time.deltaTime;
                    // Quaternion.Lerp clamps its factor to 1, so overshooting rotationTime on the
                    // last frame does not overturn the walker.
                    walkerTr.rotation = Quaternion.Lerp(startRotation, endRotation, currentTime / rotationTime);
                }
                while (currentTime < rotationTime);
            }

            // Snaps to the exact final rotation, which also covers the case where no turn was
            // needed.
            walkerTr.rotation = transform.rotation;
            if (!string.IsNullOrEmpty(Animation))
            {
                walker.PlayAnimation(Animation, true, 0.3f);
            }

            if (EnvironmentObject != null && !string.IsNullOrEmpty(EnvironmentAnimation))
            {
                Animation anim = EnvironmentObject.GetComponent<Animation>();
                if (anim != null)
                {
                    anim.Play(EnvironmentAnimation, PlayMode.StopAll);
                }
            }

            // Only this branch honours pauses. While the walker cannot continue the timer stops,
            // and on resuming it restarts from zero and replays the walker clip, so a pause
            // restarts the full duration.
            if (EnvironmentObject == null)
            {
                float t = 0;
                bool reset = false;
                while (t < time)
                {
                    if (!walker.CanStateContinue)
                    {
                        reset = true;
                        yield return null;
                        continue;
                    }
                    else if (reset)
                    {
                        t = 0f;
                        walker.PlayAnimation(Animation, true, 0.3f);
                        reset = false;
                        yield return null;
                        continue;
                    }
                    else
                    {
                        t += Time.deltaTime;
                        yield return null;
                    }
                }
            }
            else
            {
                // With an environment object the wait is fixed and ignores the walker's
                // CanStateContinue.
                yield return new WaitForSeconds(time);
            }

            // Cleared before FireFinish, so IsBusy is already false when the finish callback runs.
            busy = false;
            FireFinish(walker, finishAction);
        }
    }
}
