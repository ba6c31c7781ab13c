/*
 * Holds each walker for a random delay after its base travel finishes. The delay, its timestamp
 * and the walker count are static, so all instances share them. The delay is redrawn only when no
 * walker is counted and more than 5 seconds have passed since the last draw.
 */
using System;
using System.Collections;
using UnityEngine;

namespace City.Walkers
{
    public class TravelStateWithDelay : TravelState
    {
        [Header("Задержка волкеров")]
        public float MinDelay;
        public float MaxDelay;

        private static float _delayGenTime;
        private static int _walkersCount;
        private static float _delay = 0;

        protected override void ExecuteInternal(Walker walker, Action<Walker> finishAction)
        {
            if (_walkersCount == 0 && Time.time - _delayGenTime > 5)
            {
                _delayGenTime = Time.time;
                _delay = UnityEngine.Random.Range(MinDelay, MaxDelay);
            }
            _walkersCount++;
            base.ExecuteInternal(walker, walkerInternal => DelayWalker(walkerInternal, finishAction));
        }

        private void DelayWalker(Walker w, Action<Walker> finishAction)
        {
            StartCoroutineAdvanced(DelayWalkerCoroutine(w, finishAction));
        }

        private IEnumerator DelayWalkerCoroutine(Walker w, Action<Walker> finishAction)
        {
            var t = 0f;
            while (t < _delay)
            {
                t += Time.deltaTime;
                yield return null;
            }
            // A walker stays counted until it is released, so any walker still travelling or
            // waiting blocks a new delay draw.
            _walkersCount--;
            finishAction?.Invoke(w);
        }
    }
}
