/*
 * Plays a start animation after the first walker arrives and an end animation after the last one
 * leaves, each after its own delay. Counting walkers only arms a flag and resets its timer; Update
 * advances the timers and fires the crossfade.
 */
using System;
using UnityEngine;

namespace City.Walkers
{
    public class TravelStateWithAnimation : TravelState
    {
        [Header("Анимация")]
        public Animation Animation;
        public string StartAnimation = string.Empty;
        public float StartDelay;
        public string EndAnimation = string.Empty;
        public float EndDelay;

        private float _endDelay;
        private float _startDelay;
        private bool _playStart;
        private bool _playEnd;

        /// <summary>
        /// Per instance, so each stop counts its own walkers, as its start and end flags are its own.
        /// </summary>
        private int _walkersCount = 0;

        protected override void ExecuteInternal(Walker walker, Action<Walker> finishAction)
        {
            IncreaseWalkers();
            // The count drops only when the base state reports that this walker has finished.
            base.ExecuteInternal(walker, (w) =>
            {
                DecreaseWalkers();
                finishAction?.Invoke(w);
            });
        }

        private void IncreaseWalkers()
        {
            // A walker that returns before EndDelay elapses cancels the pending end animation.
            if (_walkersCount == 0)
            {
                _playEnd = false;
                _playStart = true;
                _startDelay = 0;
            }
            _walkersCount++;
        }

        private void DecreaseWalkers()
        {
            _walkersCount--;
            // Only the last walker leaving arms the end animation and cancels any start animation
            // still waiting.
            if (_walkersCount == 0)
            {
                _playStart = false;
                _playEnd = true;
                _endDelay = 0;
            }
        }

        private void Update()
        {
            if (_playEnd)
            {
                _endDelay += Time.deltaTime;
                // With a delay of 0, playback fires on the first Update whose deltaTime is
                // positive.
                if (_endDelay > EndDelay)
                {
                    _playEnd = false;
                    PlayAnimation(EndAnimation);
                }
            }
            if (_playStart)
            {
                _startDelay += Time.deltaTime;
                if (_startDelay > StartDelay)
                {
                    _playStart = false;
                    PlayAnimation(StartAnimation);
                }
            }
        }

        private void PlayAnimation(string animationName)
        {
            if (Animation != null)
            {
                // Fades over 0.3 seconds and stops every other clip on this Animation.
                Animation.CrossFade(animationName, 0.3f, PlayMode.StopAll);
            }
        }
    }
}
